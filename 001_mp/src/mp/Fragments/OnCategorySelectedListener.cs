using Android.Views;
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

        public OnCategorySelectedListener(global::AndroidX.DrawerLayout.Widget.DrawerLayout drawerLayout, BaseFragment fragment)
        {
            this.drawerLayout = drawerLayout;
            this.fragment = fragment;
        }

        /// <summary>
        /// A category picked in the drawer closes the drawer; the list's own handling of the click
        /// goes on.
        /// </summary>
        public bool OnChildClick(ExpandableListView parent, View v, int groupPosition, int childPosition, long id)
        {
            drawerLayout?.CloseDrawers();
            return false;
        }
    }
}
