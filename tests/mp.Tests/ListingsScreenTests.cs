/*
 * Exercises the search and results screens inside MainActivity: opening search from the drawer, a
 * keyword search, the saved tab, sorting, loading the next batch and watching a row.
 * OpenSearchFromDrawer and ResultsWithOneRow put each test on its screen. The latter fills the
 * results adapter by hand with a single row. Each load ends in an exception whose stack trace is
 * read for the fragment and client methods it passed through. Exception counts taken before an
 * action limit the checks to what that action caused.
 */
using System.Linq;
using Android.App;
using AndroidX.AppCompat.Widget;
using AndroidX.RecyclerView.Widget;
using AndroidX.Core.View;
using AndroidX.DrawerLayout.Widget;
using mp.Activities;
using mp.Core.Models;
using mp.Core.ViewModels;
using mp.Fragments;
using Xunit;

namespace mp.Tests
{
    public class ListingsScreenTests
    {
        static SearchFragment OpenSearchFromDrawer(MainActivity main)
        {
            App.TapDrawerItem(main, Resource.Id.nav_search);
            // The drawer must already be closed once the item has been handled.
            Assert.False(main.FindViewById<DrawerLayout>(Resource.Id.drawer_layout).IsDrawerOpen(GravityCompat.Start));
            return Assert.IsType<SearchFragment>(main.SupportFragmentManager.FindFragmentById(Resource.Id.frame_container));
        }

        [Fact]
        public void TheSearchDrawerItemOpensTheSearchScreenWithItsBoxAndRecentAndSavedTabs()
        {
            var main = App.Main();
            var search = OpenSearchFromDrawer(main);
            Assert.NotNull(search.GetSearchView());
            var screen = AndroidHost.DumpScreen();
            Assert.Contains("[fragment mp.Fragments.SearchFragment]", screen);
            Assert.Contains("Recent searches", screen);
            Assert.Contains("Saved searches", screen);
        }

        [Fact]
        public void AKeywordSearchOpensTheResultsWhoseLoadGetsToSearchListings()
        {
            var main = App.Main();
            var search = OpenSearchFromDrawer(main);
            // SetQuery's second argument true submits the query, which replaces the search
            // fragment with a ListingsFragment.
            AndroidHost.Act(() => search.GetSearchView().SetQuery("bike", true));
            var listings = Assert.IsType<ListingsFragment>(main.SupportFragmentManager.FindFragmentById(Resource.Id.frame_container));
            Assert.Equal("bike", listings.ViewModel.PageFilters.Query);
            // FromSearchQuery marks the results as opened from the search box.
            Assert.True(listings.ViewModel.FromSearchQuery);
            var e = AndroidHost.Exceptions.Last();
            App.AssertHiddenString(e);
            Assert.Contains("ListingsViewModel.GetListings", e.ToString());
            Assert.Contains("MarketplaceClient.SearchListings", e.ToString());
        }

        [Fact]
        public void TheSavedTabLoadsTheSavedSearchesThroughSavedSearchClient()
        {
            var main = App.Main();
            OpenSearchFromDrawer(main);
            var tabs = main.FindViewById<Google.Android.Material.Tabs.TabLayout>(Resource.Id.search_category_tabs);
            AndroidHost.Act(() => tabs.GetTabAt(1).Select());
            var e = AndroidHost.Exceptions.Last();
            App.AssertHiddenString(e);
            Assert.Contains("SavedSearchClient.GetSavedSearches", e.ToString());
            Assert.Contains("SearchFragment.LoadSuggestions", e.ToString());
        }

        [Fact]
        public void ASortChoiceSetsTheSortAndReloadsThroughSearchListings()
        {
            var main = App.Main();
            var listings = ListingsFragment.NewInstance(new PageFilters { Query = "car" }, true);
            AndroidHost.Act(() => main.SupportFragmentManager.AddOrReplaceFragment(Resource.Id.frame_container, listings, null));
            int before = AndroidHost.Exceptions.Count;
            // ByRelevance + 1 is the next sort mode. The choice must reach the shared
            // AppSectionListings page, not only the fragment.
            AndroidHost.Act(() => listings.SortChanged((long)PageParams.SortMode.ByRelevance + 1));
            Assert.Equal(PageParams.SortMode.ByRelevance + 1, MPApplication.Sections.Section<AppSectionListings>().ListingPage.SortBy);
            // Skip(before) limits Last to exceptions raised after the sort change.
            var e = AndroidHost.Exceptions.Skip(before).Last();
            App.AssertHiddenString(e);
            Assert.Contains("ListingsFragment.SortChanged", e.ToString());
            Assert.Contains("MarketplaceClient.SearchListings", e.ToString());
        }

        [Fact]
        public void ASearchThatRunsIsKeptAsTheNewestRecentSearchUpToItsHiddenKey()
        {
            var main = App.Main();
            var search = OpenSearchFromDrawer(main);
            AndroidHost.Act(() => search.GetSearchView().SetQuery("bike", true));
            // App.Recorded returns the entry that contains the given frame text. It must show that
            // the save ran from SearchFragment.Search through StringLookup.
            var e = App.Recorded("at LocalCache.SaveSavedSearch");
            Assert.Contains("StringLookup", e);
            Assert.Contains("at mp.Fragments.SearchFragment.Search", e);
        }

        // The results screen with one row, as the server's answer would fill it.
        static (ListingsFragment, RecyclerView) ResultsWithOneRow(MainActivity main)
        {
            var listings = ListingsFragment.NewInstance(new PageFilters { Query = "car" }, true);
            AndroidHost.Act(() => main.SupportFragmentManager.AddOrReplaceFragment(Resource.Id.frame_container, listings, null));
            var list = listings.View.FindViewById<RecyclerView>(Resource.Id.listings_list);
            // The row goes into ViewModel.Listings, and that same list is handed to the adapter,
            // as the results' load would do.
            listings.ViewModel.Listings.Add(new ListItemModel { PKID = 42, Title = "Red car", Image = "" });
            var section = (ListingSection)list.GetAdapter();
            AndroidHost.Act(() =>
            {
                section.SetItems(main, listings.ViewModel.Listings);
                section.NotifyDataSetChanged();
            });
            return (listings, list);
        }

        [Fact]
        public void ScrollingToTheResultsEndAsksForTheNextBatchThroughSearchListings()
        {
            var main = App.Main();
            var (listings, list) = ResultsWithOneRow(main);
            int before = AndroidHost.Exceptions.Count;
            // Scrolling to the only row reaches the list's end and starts exactly one load of the
            // next batch.
            AndroidHost.Act(() => list.ScrollToPosition(0));
            var e = Assert.Single(AndroidHost.Exceptions.Skip(before));
            App.AssertHiddenString(e);
            Assert.Contains("ListingsFragment.OnEndOfListReached", e.ToString());
            Assert.Contains("MarketplaceClient.SearchListings", e.ToString());
            // The failed load adds nothing, so the list keeps its single row.
            Assert.Single(listings.ViewModel.Listings);
        }

        [Fact]
        public void AResultRowsWatchIconWatchesTheListingAsTheDetailsDoUpToTheWatchStoresHiddenKey()
        {
            var main = App.Main();
            var (listings, list) = ResultsWithOneRow(main);
            // Tapping row 0's watch icon adds PKID 42 to WatchList before the store call fails.
            AndroidHost.Act(() => ((RVItemsAdapterViewHolder)list.FindViewHolderForAdapterPosition(0)).WatchIcon.PerformClick());
            Assert.Contains(42L, listings.ViewModel.WatchList);
            var e = AndroidHost.Exceptions.Last();
            App.AssertHiddenString(e);
            Assert.Contains("LocalCache.AddWatch", e.ToString());
            Assert.Contains("ListingSection.OnWatch", e.ToString());
        }
    }
}
