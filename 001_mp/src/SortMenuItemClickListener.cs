using System;
using System.Runtime.CompilerServices;
using RalmeMex;
using AndroidX.RecyclerView.Widget;
using AndroidX.Core.Content;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Fragment = AndroidX.Fragment.App.Fragment;
using MP.Utilities;
using Android.Graphics.Drawables;
using AndroidX.Core.Graphics.Drawable;
using AndroidX.Core.View;
using Android.App;
using Com.Google.Android.Material.Snackbar;
using Android.Graphics;
using mp;

partial class SortMenuItemClickListener : Java.Lang.Object, Android.Widget.PopupMenu.IOnMenuItemClickListener
{
    /// <summary>
    /// Each sort entry checks its item, stores the mode on the owner's model and re-sorts; unknown
    /// ids return false so the menu handles them.
    /// </summary>
    public bool OnMenuItemClick(Android.Views.IMenuItem item)
    {
        switch (item.ItemId)
        {
            case Resource.Id.editsortdate649:
                item.SetChecked(true);
                owner.Model.CurrentSortMode = MyListingsSortMode.MostRecent;
                owner.SortAndDisplayData(true);
                return true;
            case Resource.Id.editsortpricelow:
                item.SetChecked(true);
                owner.Model.CurrentSortMode = MyListingsSortMode.PriceLow;
                owner.SortAndDisplayData(true);
                return true;
            case Resource.Id.editsortpricehigh:
                item.SetChecked(true);
                owner.Model.CurrentSortMode = MyListingsSortMode.PriceHigh;
                owner.SortAndDisplayData(true);
                return true;
        }

        return false;
    }
}
