/*
 * Drives the category screens through the test host: the drawer item that swaps in the chooser,
 * the chooser's tab strip and pager, and the browse list of sections and their categories. Each
 * test gets its activity from App or AndroidHost and acts on the UI inside AndroidHost.Act. It
 * then checks which fragment sits in frame_container, what the views show, and which exceptions
 * the host recorded along the way. Two tests first seed a Cache with one section (2) holding one
 * category (12), serialize it and pass it through the PageLoader behind ServiceLocator.Api. That
 * call must report 1 before any screen reads the data.
 */
using System.Linq;
using Android.App;
using Android.Widget;
using AndroidX.Core.View;
using AndroidX.DrawerLayout.Widget;
using AndroidX.ViewPager2.Widget;
using Google.Android.Material.Tabs;
using mp.Activities;
using mp.Core.Models;
using mp.Fragments;
using RalmeMex;
using Xunit;

namespace mp.Tests
{
    public class CategoriesScreenTests
    {
        [Fact]
        public void TheCategoriesDrawerItemOpensTheChooserWhichStopsAtItsHiddenRememberedTab()
        {
            var main = App.Main();
            // The tap must report that it was handled, and the chooser fragment must then be the
            // one in frame_container.
            Assert.True(App.TapDrawerItem(main, Resource.Id.nav_categories));
            Assert.IsType<CategoriesFragment>(main.SupportFragmentManager.FindFragmentById(Resource.Id.frame_container));
            // Choosing an item must also close the drawer on the start side.
            Assert.False(main.FindViewById<DrawerLayout>(Resource.Id.drawer_layout).IsDrawerOpen(GravityCompat.Start));
            // Last with a predicate throws when no recorded exception mentions
            // CategoriesFragment.OnViewCreated, so the chooser's view setup must have raised one.
            // Its trace must also pass through LocalCache.GetDefaultCategoriesTab.
            var e = AndroidHost.Exceptions.Last(x => x.ToString().Contains("CategoriesFragment.OnViewCreated"));
            App.AssertHiddenString(e);
            Assert.Contains("LocalCache.GetDefaultCategoriesTab", e.ToString());

            // Another screen in its place takes its view out too.
            App.TapDrawerItem(main, Resource.Id.nav_current_activity);
            // The current-activity drawer item is expected to put MyAccountFragment into the same
            // container.
            Assert.IsType<MyAccountFragment>(main.SupportFragmentManager.FindFragmentById(Resource.Id.frame_container));
            Assert.Null(main.FindViewById(Resource.Id.categories_tablayout));
        }

        [Fact]
        public void BrowseListsTheCachedSectionsEachOpeningToItsCategories()
        {
            // Only App.Start is needed here, because the test launches its own host activity
            // instead of the main one.
            App.Start();
            // The cached data must agree with itself: section 2 is listed and mapped to a list
            // holding 12, and category 12 is listed with SectionId 2.
            var saved = new Cache(null);
            saved.m_SectionMap.Add(2, new Section { Id = 2, Name = "Vehicles" });
            saved.m_SectionList.Add(2);
            saved.m_CategoryMap.Add(12, new Category { Id = 12, SectionId = 2, Name = "Cars" });
            saved.m_CategoryList.Add(12);
            saved.m_SectionToCategoriesMap.Add(2, new System.Collections.Generic.List<long> { 12 });
            // App.Await blocks on the load, and the loader must report exactly 1 for the
            // serialized cache.
            Assert.Equal(1, App.Await(((PageLoader)ServiceLocator.Api).ExecuteAsync(null, saved.Serialize())));

            var host = AndroidHost.Launch<NetProbeActivity>();
            // The browse fragment is added straight into the probe activity's frame_container
            // rather than reached through the drawer.
            AndroidHost.Act(() => host.SupportFragmentManager.BeginTransaction().Add(Resource.Id.frame_container, CategoriesBrowseFragment.NewInstance()).Commit());
            var list = host.FindViewById<ExpandableListView>(Resource.Id.sectionList);
            var sections = list.ExpandableListAdapter;
            // The adapter's groups are sections and its children are categories, so one group with
            // one child mirrors the seeded cache.
            Assert.Equal(1, sections.GroupCount);
            Assert.Equal("Vehicles", (string)sections.GetGroup(0));
            Assert.Equal(1, sections.GetChildrenCount(0));
            Assert.Equal("Cars", (string)sections.GetChild(0, 0));
            // Building the rows must end in an exception raised from SectionListAdapter.GetView,
            // after the adapter already holds its data.
            var e = AndroidHost.Exceptions.Last();
            App.AssertHiddenString(e);
            Assert.Contains("SectionListAdapter.GetView", e.ToString());
        }

        [Fact]
        public void TheChoosersTabsAreRecentPopularAndBrowseAndASwipeSelectsItsTabUpToTheRememberedTabsHiddenKey()
        {
            var main = App.Main();
            App.TapDrawerItem(main, Resource.Id.nav_categories);
            var tabs = main.FindViewById<TabLayout>(Resource.Id.categories_tablayout);
            // GetTabAt(3) yields null through ?., so taking four positions proves there are
            // exactly three tabs, in this order.
            Assert.Equal(new[] { "Recent", "Popular", "Browse", null }, Enumerable.Range(0, 4).Select(i => tabs.GetTabAt(i)?.Text));
            // Moving the pager to page 2 must move the tab selection with it.
            AndroidHost.Act(() => main.FindViewById<ViewPager2>(Resource.Id.categories_viewpager).SetCurrentItem(2, true));
            Assert.Equal(2, tabs.SelectedTabPosition);
            var e = AndroidHost.Exceptions.Last();
            App.AssertHiddenString(e);
            // Storing the newly selected tab as the remembered one must raise the last recorded
            // exception.
            Assert.Contains("CategoriesFragment.RecordCurrentTab", e.ToString());
        }

        [Fact]
        public void ABrowseCategoryUnderASectionOpensItsListingsAndIsKeptAsARecentCategory()
        {
            var main = App.Main();
            var saved = new Cache(null);
            saved.m_SectionMap.Add(2, new Section { Id = 2, Name = "Vehicles" });
            saved.m_SectionList.Add(2);
            saved.m_CategoryMap.Add(12, new Category { Id = 12, SectionId = 2, Name = "Cars" });
            saved.m_CategoryList.Add(12);
            saved.m_SectionToCategoriesMap.Add(2, new System.Collections.Generic.List<long> { 12 });
            // This is the same seeded cache as in the browse test: section 2 holding category 12.
            Assert.Equal(1, App.Await(((PageLoader)ServiceLocator.Api).ExecuteAsync(null, saved.Serialize())));
            AndroidHost.Act(() => main.SupportFragmentManager.AddOrReplaceFragment(Resource.Id.frame_container, CategoriesBrowseFragment.NewInstance(), null));
            var list = main.FindViewById<ExpandableListView>(Resource.Id.sectionList);
            // Flat position 0 is the group row for section 2, clicked with id 2. Once it is
            // expanded, position 1 is the Cars child row, whose id is taken from the adapter
            // rather than assumed.
            AndroidHost.Act(() => list.PerformItemClick(null, 0, 2));
            AndroidHost.Act(() => list.PerformItemClick(null, 1, list.ExpandableListAdapter.GetChildId(0, 0)));
            var listings = Assert.IsType<ListingsFragment>(main.SupportFragmentManager.FindFragmentById(Resource.Id.frame_container));
            // The listings screen's filters must carry both the section (2) and the category (12)
            // of the clicked row.
            Assert.Equal((2L, 12L), (listings.ViewModel.PageFilters.SectionId, listings.ViewModel.PageFilters.CategoryId));
            // The screen dump must hold a trace through the child-click handler into
            // LocalCache.AddRecentItem, showing the category was stored as a recent one.
            var screen = AndroidHost.DumpScreen();
            Assert.Contains("at LocalCache.AddRecentItem", screen);
            Assert.Contains("at mp.Fragments.CategoriesBrowseFragment.SectionList_ChildClick", screen);
        }
    }
}
