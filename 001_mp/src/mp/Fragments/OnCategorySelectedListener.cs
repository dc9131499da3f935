using Android.Widget;
using AndroidX.DrawerLayout.Widget;
using mp.Activities;

namespace mp.Fragments
{
    public partial class OnCategorySelectedListener : Java.Lang.Object, Android.Widget.ExpandableListView.IOnChildClickListener
    {
        /// <summary>
        /// Both fields are nullable; a child click before they are set has nothing to close or
        /// notify.
        /// </summary>
        private global::AndroidX.DrawerLayout.Widget.DrawerLayout? drawerLayout;
        private BaseFragment? fragment;
    }
}
