/*
 * Exercises the Watched and My Listings screens that the main activity's drawer opens. Two openers
 * build a screen's page and confirm from the last recorded exception that its own load stopped at
 * the sign-in step. They then add two rows, ids 7 and 9, to the page model and refresh, so that
 * taps and selections have rows to act on. The tests send broadcasts, press menu items and
 * buttons, or type into the filter. They check the page model, the list's row count and where the
 * last exception came from, which shows the call each action reached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Widget;
using AndroidX.LocalBroadcastManager.Content;
using AndroidX.RecyclerView.Widget;
using AndroidX.ViewPager.Widget;
using AndroidX.ViewPager2.Widget;
using mp.Core.ViewModels;
using mp.Fragments;
using RalmeMex;
using Xunit;

namespace mp.Tests
{
    public class WatchedMyListingsTests
    {
        /// <summary>
        /// Two rows with ids 7 and 9, at positions 0 and 1; tests refer to them both ways.
        /// </summary>
        static List<ListItemModel> Rows() => new List<ListItemModel> { new ListItemModel { PKID = 7, Title = "Bike" }, new ListItemModel { PKID = 9, Title = "Car" } };

        /// <summary>
        /// Requires the newest recorded exception to pass App.AssertHiddenString and its text to
        /// contain the given method name; the full text is the failure message.
        /// </summary>
        static void AssertStoppedIn(string where)
        {
            var e = AndroidHost.Exceptions.Last();
            App.AssertHiddenString(e);
            Assert.True(e.ToString().Contains(where), e.ToString());
        }

        // The Watched screen with one tab, as RebuildPages makes it once GetPages has the tab title (a
        // hidden string here); the page's own load stops at the sign-in check.
        static (MainActivity, WatchedListingsPageFragment) OpenWatchedPage()
        {
            var main = App.Main();
            App.TapDrawerItem(main, Resource.Id.nav_watched);
            var watched = (WatchedListingsFragment)main.SupportFragmentManager.FindFragmentById(Resource.Id.frame_container);
            // The watch list is set before the adapter is installed, so the adapter is built with
            // this one-tab model in place, and its page is fetched from the adapter's cache at
            // position 0.
            GlobalCache.WatchList = new WatchedListingsViewModel { PageIds = { 1 }, PageTitles = { "Watched" } };
            var pager = main.FindViewById<ViewPager>(Resource.Id.watched_pager);
            AndroidHost.Act(() => pager.Adapter = new ListingPagerAdapter(watched.ChildFragmentManager, watched));
            var page = (WatchedListingsPageFragment)((ListingPagerAdapter)pager.Adapter).FindCachedFragment(0);
            AssertStoppedIn("WatchedListingsPageFragment.SetListings");
            // Rows are added straight to the page model and RefreshPage redraws the list, since
            // the page's own load stops before filling it.
            AndroidHost.Act(() => { page.viewModel.Listings.AddRange(Rows()); page.RefreshPage(); });
            return (main, page);
        }

        // My Listings with its one page, as RefreshPages makes it once it has the user's token (a hidden
        // string here); the page's own load stops at the sign-in check.
        static (MainActivity, MyListingsFragment, MyListingsPageFragment) OpenMyListingsPage()
        {
            var main = App.Main();
            App.TapDrawerItem(main, Resource.Id.nav_my_listings);
            var screen = (MyListingsFragment)main.SupportFragmentManager.FindFragmentById(Resource.Id.frame_container);
            // GetPages with an empty token builds the page model, and NotifyDataSetChanged makes
            // the ViewPager2 create its child fragment; Single then requires it to be the only
            // child.
            AndroidHost.Act(() => { screen.Model.GetPages(""); main.FindViewById<ViewPager2>(Resource.Id.viewpager).Adapter.NotifyDataSetChanged(); });
            var page = Assert.IsType<MyListingsPageFragment>(screen.ChildFragmentManager.Fragments.Single());
            AssertStoppedIn("MyListingsPageFragment.LoadData");
            AndroidHost.Act(() => { page.Model.Listings.AddRange(Rows()); page.RefreshPage(); });
            return (main, screen, page);
        }

        static int RowCount(AndroidX.Fragment.App.Fragment page, int listId) => page.View.FindViewById<RecyclerView>(listId).GetAdapter().ItemCount;

        /// <summary>
        /// The view holder is looked up by adapter position, so the row has to be laid out already.
        /// </summary>
        static void TapRow(AndroidX.Fragment.App.Fragment page, int listId, int position) =>
            AndroidHost.Act(() => page.View.FindViewById<RecyclerView>(listId).FindViewHolderForAdapterPosition(position).ItemView.PerformClick());

        // The filter waits half a second after the last keystroke.
        static void PumpUntil(Func<bool> done)
        {
            // Up to 60 rounds of 50 ms each, about three seconds, which is well beyond the
            // filter's half-second wait. The loop stops as soon as done returns true, and the
            // caller's assertions catch a timeout.
            for (int n = 0; n < 60 && !done(); n++)
            {
                Thread.Sleep(50);
                AndroidHost.Pump();
            }
        }

        [Fact]
        public void TheWatchedDrawerItemOpensTheScreenWhoseLoadChecksTheSignedInUser()
        {
            var main = App.Main();
            Assert.True(App.TapDrawerItem(main, Resource.Id.nav_watched));
            Assert.IsType<WatchedListingsFragment>(main.SupportFragmentManager.FindFragmentById(Resource.Id.frame_container));
            // The no-results layout stays gone while the load stops in GetData.
            Assert.Contains("LinearLayout #ll_no_results Gone", AndroidHost.DumpScreen());
            AssertStoppedIn("WatchedListingsFragment.GetData");
        }

        [Fact]
        public void TheMyListingsDrawerItemOpensTheScreenWhoseLoadAsksForTheUsersToken()
        {
            var main = App.Main();
            Assert.True(App.TapDrawerItem(main, Resource.Id.nav_my_listings));
            Assert.IsType<MyListingsFragment>(main.SupportFragmentManager.FindFragmentById(Resource.Id.frame_container));
            AssertStoppedIn("MyListingsFragment.RefreshPages");
            // The billing link's address is asked for on the way.
            Assert.Contains("MyListingsFragment.GetBillingInformation", AndroidHost.DumpScreen());
        }

        [Fact]
        public void TheWatchBroadcastTakesAnUnwatchedRowOffAndReloadsForANewWatch()
        {
            var (main, page) = OpenWatchedPage();
            Assert.Equal(2, RowCount(page, Resource.Id.watched_page_list));
            var broadcasts = LocalBroadcastManager.GetInstance(main);
            // Both flags false for id 7 take that row out of the model, leaving only id 9, and the
            // list drops to one row.
            AndroidHost.Act(() => broadcasts.SendBroadcast(BroadcastIntents.CreateIdFlagsIntent(7, false, false)));
            Assert.Equal(new long[] { 9 }, page.viewModel.Listings.Select(l => l.PKID));
            Assert.Equal(1, RowCount(page, Resource.Id.watched_page_list));
            // A new watch for id 5, which the list doesn't hold, makes the page reload, and that
            // reload records exactly one exception in OnWatchChanged.
            int before = AndroidHost.Exceptions.Count;
            AndroidHost.Act(() => broadcasts.SendBroadcast(BroadcastIntents.CreateIdFlagsIntent(5, true, false)));
            Assert.Equal(before + 1, AndroidHost.Exceptions.Count);
            AssertStoppedIn("WatchedListingsPageFragment.OnWatchChanged");
        }

        [Fact]
        public void EditThenSaveUnwatchesTheSelectedRowsAfterTheSignedInCheck()
        {
            var (main, page) = OpenWatchedPage();
            // Refreshing the checks on the shown rows shows their selection boxes.
            AndroidHost.Act(() => { page.SetShowChecks(true); page.RefreshChecks(); });
            var row = (mp.RVItemsAdapterViewHolder)page.View.FindViewById<RecyclerView>(Resource.Id.watched_page_list).FindViewHolderForAdapterPosition(0);
            Assert.Equal(Android.Views.ViewStates.Visible, row.SelectionBox.Visibility);
            // The edit item turns on selection: tapping row 1 selects id 9 and the title shows the
            // count. Save then unwatches the selection and stops in UnwatchSelected.
            AndroidHost.Act(() => AndroidHost.SelectOptionsItem(Resource.Id.action_edit));
            TapRow(page, Resource.Id.watched_page_list, 1);
            Assert.Equal(new long[] { 9 }, page.viewModel.SelectedItems);
            Assert.Equal("1 selected", main.SupportActionBar.Title);
            AndroidHost.Act(() => AndroidHost.SelectOptionsItem(Resource.Id.action_save));
            AssertStoppedIn("WatchedListingsPageFragment.UnwatchSelected");
        }

        [Fact]
        public void SelectedExpiredListingsGoToTheRelistCall()
        {
            var (main, screen, page) = OpenMyListingsPage();
            // The past-listings tab and then the edit/relist button put the screen in edit mode.
            // Selecting row 1 updates the count label, and finishing sends id 9 to the relist
            // call, whose failure trace names both RelistSelected and RelistSelectedItems.
            AndroidHost.Act(() => main.FindViewById<Button>(Resource.Id.my_listings_tab_past_listings).PerformClick());
            AndroidHost.Act(() => main.FindViewById<Button>(Resource.Id.my_listings_edit_relist_button).PerformClick());
            Assert.True(screen.IsEditMode);
            TapRow(page, Resource.Id.my_listings_page_list, 1);
            Assert.Equal("1 Listings Selected", main.FindViewById<TextView>(Resource.Id.my_listings_edit_selected_count).Text);
            AndroidHost.Act(() => main.FindViewById<Button>(Resource.Id.my_listings_edit_finish_button).PerformClick());
            Assert.Equal(new long[] { 9 }, page.Model.SelectedItems);
            AssertStoppedIn("MyListingsPageFragment.RelistSelected");
            Assert.Contains("MyListingsFragment.RelistSelectedItems", AndroidHost.Exceptions.Last().ToString());
        }

        [Fact]
        public void TheSortMenuSetsThePagesSortAndReloadsIt()
        {
            var (main, screen, page) = OpenMyListingsPage();
            AndroidHost.Act(() => main.FindViewById<Button>(Resource.Id.my_listings_extra).PerformClick());
            // The extra button opens a popup menu. Choosing the low-price item sets the page's
            // sort mode and starts a Reload.
            AndroidHost.Act(() => AndroidHost.CurrentPopupMenu.Menu.PerformIdentifierAction(Resource.Id.mylistings_sort_menu_price_low, 0));
            Assert.Equal(MyListingsSortMode.PriceLow, page.Model.CurrentSortMode);
            AssertStoppedIn("MyListingsFragment.Reload");
        }

        [Fact]
        public void TypingFiltersThePageByTheLastTextOnly()
        {
            var (main, screen, page) = OpenMyListingsPage();
            var filter = main.FindViewById<EditText>(Resource.Id.my_listings_filter);
            int before = AndroidHost.Exceptions.Count;
            // Two texts are set back to back, but only the last is applied, upper-cased to BIKE,
            // and it leads to exactly one reload.
            AndroidHost.Act(() => { filter.Text = "bi"; filter.Text = "bike"; });
            // Polls until the filter is applied, since it stays empty until then.
            PumpUntil(() => page.Model.TextFilterUpperCase != "");
            Assert.Equal("BIKE", page.Model.TextFilterUpperCase);
            Assert.Equal(before + 1, AndroidHost.Exceptions.Count);
            AssertStoppedIn("MyListingsFragment.Reload");
        }

        [Fact]
        public void TheClearButtonEmptiesTheFilterAndThenLeavesSearchMode()
        {
            var (main, screen, page) = OpenMyListingsPage();
            var filter = main.FindViewById<EditText>(Resource.Id.my_listings_filter);
            var clear = main.FindViewById<Button>(Resource.Id.manage_listings_search_filter_clear_button);
            // Focus plus text expands the filter. The first clear only empties the text, and a
            // second clear on the empty field collapses the filter.
            AndroidHost.Act(() => { filter.RequestFocus(); filter.Text = "bike"; });
            Assert.True(screen.Model.IsFilterExpanded);
            AndroidHost.Act(() => clear.PerformClick());
            Assert.Equal("", filter.Text);
            Assert.True(screen.Model.IsFilterExpanded);
            AndroidHost.Act(() => clear.PerformClick());
            Assert.False(screen.Model.IsFilterExpanded);
        }
    
        [Fact]
        public void AWatchedRowOpensItsDetails()
        {
            var (main, page) = OpenWatchedPage();
            // Tapping row 1 opens the details for Car, whose name is shown even though the detail
            // fetch fails in GetItemDetail.
            TapRow(page, Resource.Id.watched_page_list, 1);
            var details = Assert.IsType<ItemDetailsActivity>(AndroidHost.CurrentActivity);
            Assert.Equal("Car", details.FindViewById<TextView>(Resource.Id.name).Text);
            Assert.Contains("at MarketplaceClient.GetItemDetail", AndroidHost.Exceptions.Last().ToString());
        }

        [Fact]
        public void AMyListingsRowOpensItsDetails()
        {
            var (main, screen, page) = OpenMyListingsPage();
            // Row 0 is Bike, and its details screen shows that title while the detail fetch ends
            // in GetItemDetail.
            TapRow(page, Resource.Id.my_listings_page_list, 0);
            var details = Assert.IsType<ItemDetailsActivity>(AndroidHost.CurrentActivity);
            Assert.Equal("Bike", details.FindViewById<TextView>(Resource.Id.name).Text);
            Assert.Contains("at MarketplaceClient.GetItemDetail", AndroidHost.Exceptions.Last().ToString());
        }
}
}
