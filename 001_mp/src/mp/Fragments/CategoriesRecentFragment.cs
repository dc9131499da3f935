/*
 * Declares a fragment that adds no members, so it behaves exactly as CategoriesGenericFragment
 * does.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace mp.Fragments
{
    public class CategoriesRecentFragment : CategoriesGenericFragment
    {
    }
}
