/*
 * A fragment with no behavior of its own; its OnCreate only calls the base, so BaseFragment does
 * all the work.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

using RalmeMex;

namespace mp.Fragments
{
    public class NavCategoriesFragment : BaseFragment
    {
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
    }
}
