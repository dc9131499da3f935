using AndroidX.Fragment.App;

namespace mp.Fragments
{
    /// <summary>
    /// Access to the support library's parts of a host that may already be gone.
    /// </summary>
    public static class SupportUI
    {
        /// <summary>
        /// The activity's fragment manager, or null when the activity is missing, finishing or
        /// destroyed.
        /// </summary>
        public static FragmentManager SafeGetSupportFragmentManager(FragmentActivity activity)
        {
            return activity.IsSafe() ? activity.SupportFragmentManager : null;
        }

        /// <summary>
        /// The fragment's own manager of its child fragments, or null when its activity is missing,
        /// finishing or destroyed.
        /// </summary>
        public static FragmentManager SafeGetSupportFragmentManager(Fragment fragment)
        {
            return fragment.Activity.IsSafe() ? fragment.ChildFragmentManager : null;
        }
    }
}
