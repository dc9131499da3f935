/*
 * Handles clicks in the My Listings sort popup. Each of the three sort items checks itself, stores
 * its sort mode on the owning screen's model and asks that screen to re-sort and redisplay. Any
 * other item returns false, so the click is left unconsumed.
 */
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
using Android.Graphics.Drawables;
using AndroidX.Core.Graphics.Drawable;
using AndroidX.Core.View;
using Android.App;
using Android.Graphics;
using mp;

partial class SortMenuItemClickListener : Java.Lang.Object, Android.Widget.PopupMenu.IOnMenuItemClickListener
{
    public bool OnMenuItemClick(Android.Views.IMenuItem item)
    {
        switch (item.ItemId)
        {
            case Resource.Id.mylistings_sort_menu_submitted:
                item.SetChecked(true);
                // The mode is stored before SortAndDisplayData runs, so the sort reads the newly
                // chosen mode instead of the previous one.
                owner.Model.CurrentSortMode = MyListingsSortMode.MostRecent;
                owner.SortAndDisplayData(true);
                return true;
            case Resource.Id.mylistings_sort_menu_price_low:
                item.SetChecked(true);
                owner.Model.CurrentSortMode = MyListingsSortMode.PriceLow;
                owner.SortAndDisplayData(true);
                return true;
            case Resource.Id.mylistings_sort_menu_price_high:
                item.SetChecked(true);
                owner.Model.CurrentSortMode = MyListingsSortMode.PriceHigh;
                owner.SortAndDisplayData(true);
                return true;
        }

        // Returning false tells PopupMenu the click was not handled here.
        return false;
    }

    /// <summary>
    /// The My Listings screen whose sort the menu sets.
    /// </summary>
    readonly mp.Fragments.MyListingsFragment owner;

    /// <summary>
    /// The owner receives every mode change, so it must already have its Model when a menu item is
    /// clicked.
    /// </summary>
    public SortMenuItemClickListener(mp.Fragments.MyListingsFragment owner)
    {
        this.owner = owner;
    }
}
