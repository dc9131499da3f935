/*
 * Concrete CategoriesGenericFragment with no behavior of its own; the mode passed to
 * NewInstance<T> decides what it lists.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Autofac;
using Fragment = AndroidX.Fragment.App.Fragment;
using Android.Content;
using Java.Lang;
using RalmeMex;

namespace mp.Fragments
{
    public class CategoriesPopularFragment : CategoriesGenericFragment
    {
        /// <summary>
        /// The public parameterless constructor is what lets NewInstance&lt;T&gt; create it under
        /// its new() constraint.
        /// </summary>
        public CategoriesPopularFragment()
        {
        }
    }
}
