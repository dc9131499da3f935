using System.Linq;
using Android.App;
using Android.Views;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.View;
using AndroidX.DrawerLayout.Widget;
using Google.Android.Material.Navigation;
using mp.Activities;
using mp.Core.Models;
using mp.Fragments;
using Xunit;

namespace mp.Tests
{
    public class ListingsScreenTests
    {
        static MainActivity Main()
        {
            App.Start();
            return (MainActivity)AndroidHost.LaunchMainLauncher(typeof(MainApp).Assembly);
        }

        static SearchFragment OpenSearchFromDrawer(MainActivity main)
        {
            var drawer = main.FindViewById<DrawerLayout>(Resource.Id.drawer_layout);
            AndroidHost.Act(() =>
            {
                var nav = LayoutInflater.From(main).Inflate(Resource.Layout.nav_main_fragment, null).FindViewById<NavigationView>(Resource.Id.nav_view);
                nav.SetNavigationItemSelectedListener(new OnNavigationItemSelectedListener(main, drawer));
                drawer.OpenDrawer(GravityCompat.Start);
                nav.Menu.PerformIdentifierAction(Resource.Id.nav_search, 0);
            });
            Assert.False(drawer.IsDrawerOpen(GravityCompat.Start));
            return Assert.IsType<SearchFragment>(main.SupportFragmentManager.FindFragmentById(Resource.Id.frame_container));
        }

        [Fact]
        public void TheSearchDrawerItemOpensTheSearchScreenWithItsBoxAndRecentAndSavedTabs()
        {
            var main = Main();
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
            var main = Main();
            var search = OpenSearchFromDrawer(main);
            AndroidHost.Act(() => search.GetSearchView().SetQuery("bike", true));
            var listings = Assert.IsType<ListingsFragment>(main.SupportFragmentManager.FindFragmentById(Resource.Id.frame_container));
            Assert.Equal("bike", listings.ViewModel.PageFilters.Query);
            Assert.True(listings.ViewModel.FromSearchQuery);
            var e = AndroidHost.Exceptions.Last();
            App.AssertHiddenString(e);
            Assert.Contains("ListingsViewModel.GetListings", e.ToString());
            Assert.Contains("MarketplaceClient.SearchListings", e.ToString());
        }

        [Fact]
        public void TheSavedTabLoadsTheSavedSearchesThroughSavedSearchClient()
        {
            var main = Main();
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
            var main = Main();
            var listings = ListingsFragment.NewInstance(new PageFilters { Query = "car" }, true);
            AndroidHost.Act(() => main.SupportFragmentManager.AddOrReplaceFragment(Resource.Id.frame_container, listings, null));
            int before = AndroidHost.Exceptions.Count;
            AndroidHost.Act(() => listings.SortChanged((long)PageParams.SortMode.ByRelevance + 1));
            Assert.Equal(PageParams.SortMode.ByRelevance + 1, MPApplication.Sections.Section<AppSectionListings>().ListingPage.SortBy);
            var e = AndroidHost.Exceptions.Skip(before).Last();
            App.AssertHiddenString(e);
            Assert.Contains("ListingsFragment.SortChanged", e.ToString());
            Assert.Contains("MarketplaceClient.SearchListings", e.ToString());
        }
    }
}
