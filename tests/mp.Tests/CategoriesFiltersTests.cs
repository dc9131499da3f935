/*
 * Tests the category chooser and the results filters on the main screen. SeedCache loads a
 * serialized Cache through PageLoader, holding one section, one category and two filter prices, so
 * the lists have known rows. Show, Tap, TapRow and Rows drive and read views inside
 * AndroidHost.Act. OpenFilters puts a results screen for the query "car" in frame_container and
 * opens its filters flyout on the end drawer, after which taps in the flyout change the results'
 * PageFilters directly. Several paths end in a StringLookup exception, and the tests check which
 * frames that exception passed through.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Views;
using Android.Widget;
using AndroidX.Core.View;
using AndroidX.DrawerLayout.Widget;
using AndroidX.Fragment.App;
using AndroidX.ViewPager2.Widget;
using mp.Core.Models;
using mp.Core.ViewModels;
using mp.Fragments;
using RalmeMex;
using Xunit;

namespace mp.Tests
{
    public class CategoriesFiltersTests
    {
        // The app's cache with one section (Vehicles) holding one category (Cars).
        static void SeedCache()
        {
            // The section and the category go both into their maps and into the ordered id lists.
            // Section 2 is linked to category 181, so the category page can step from Vehicles to
            // Cars.
            var saved = new Cache(null);
            saved.m_SectionMap.Add(2, new Section { Id = 2, Name = "Vehicles" });
            saved.m_SectionList.Add(2);
            saved.m_CategoryMap.Add(181, new Category { Id = 181, SectionId = 2, Name = "Cars" });
            saved.m_CategoryList.Add(181);
            saved.m_SectionToCategoriesMap.Add(2, new List<long> { 181 });
            // The two generic prices become the rows of the price-from list.
            saved.m_FilterPrices.Add(PriceFor.Generic, new List<long> { 1000, 5000 });
            // ExecuteAsync returns 1 when it takes the saved text.
            Assert.Equal(1, App.Await(((PageLoader)ServiceLocator.Api).ExecuteAsync(null, saved.Serialize())));
        }

        static Fragment Screen(MainActivity main) => main.SupportFragmentManager.FindFragmentById(Resource.Id.frame_container);

        /// <summary>
        /// AddOrReplaceFragment runs inside Act, so the fragment's views are ready to read when
        /// Show returns.
        /// </summary>
        static void Show(MainActivity main, Fragment f, int container = Resource.Id.frame_container) =>
            AndroidHost.Act(() => main.SupportFragmentManager.AddOrReplaceFragment(container, f, null));

        static void Tap(MainActivity main, int id) => AndroidHost.Act(() => main.FindViewById<View>(id).PerformClick());

        static void TapRow(MainActivity main, int row)
        {
            var list = main.FindViewById<ListView>(Resource.Id.listvwpropvalues);
            // The row's index is passed as the position and also as the id.
            AndroidHost.Act(() => list.PerformItemClick(list.GetChildAt(row), row, row));
        }

        static string[] Rows(MainActivity main)
        {
            var list = main.FindViewById<ListView>(Resource.Id.listvwpropvalues);
            // Each row is read as a TextView; a row of any other view type makes the cast throw.
            return Enumerable.Range(0, list.ChildCount).Select(i => ((TextView)list.GetChildAt(i)).Text).ToArray();
        }

        // A results screen on the main screen with its filters flyout opened from its button.
        static ListingsFragment OpenFilters(MainActivity main)
        {
            var listings = ListingsFragment.NewInstance(new PageFilters { Query = "car" }, true);
            Show(main, listings);
            Tap(main, Resource.Id.listings_filter_button);
            Assert.True(main.FindViewById<DrawerLayout>(Resource.Id.drawer_layout).IsDrawerOpen(GravityCompat.End));
            // Assert.Same shows the flyout works on the same PageFilters object as the results,
            // which the activity holds as Filters.
            Assert.Same(listings.ViewModel.PageFilters, main.Filters);
            return listings;
        }

        [Fact]
        public void TheChoosersTabsAreRecentPopularAndBrowseTheRecentOnesEmptyAndThePopularOnesLoadStopsAtItsHiddenAddress()
        {
            var main = App.Main();
            App.TapDrawerItem(main, Resource.Id.nav_categories);
            var tabs = (CategoriesPagerAdapter)main.FindViewById<ViewPager2>(Resource.Id.categories_viewpager).Adapter;
            // There are three tabs: index 0 is recent, 1 is popular and 2 is browse.
            Assert.Equal(3, tabs.ItemCount);
            Assert.IsType<CategoriesBrowseFragment>(tabs.CreateFragment(2));
            Show(main, Assert.IsType<CategoriesRecentFragment>(tabs.CreateFragment(0)));
            // With nothing chosen yet, the recent list shows its empty text.
            Assert.Equal("No items", main.FindViewById<TextView>(Resource.Id.select_list_base_empty).Text);
            Show(main, Assert.IsType<CategoriesPopularFragment>(tabs.CreateFragment(1)));
            // The popular tab loads from the network. The load fails at StringLookup inside
            // GetCategoriesAsync, which UpdateViewModel called.
            var e = AndroidHost.Exceptions.Last();
            App.AssertHiddenString(e);
            Assert.Contains("CategoryClient.GetCategoriesAsync", e.ToString());
            Assert.Contains("CategoriesGenericFragment.UpdateViewModel", e.ToString());
        }

        [Fact]
        public void ACategoriesTabListsItsCategoriesAndATapOpensThatCategorysListings()
        {
            var main = App.Main();
            SeedCache();
            Show(main, CategoriesGenericFragment.NewInstance<CategoriesPopularFragment>(CategoriesViewMode.All));
            // The seeded cache gives exactly one row, Cars.
            Assert.Equal(new[] { "Cars" }, Rows(main));
            TapRow(main, 0);
            var listings = Assert.IsType<ListingsFragment>(Screen(main));
            // Tapping the row replaces the screen with listings filtered by category 181 and its
            // section 2.
            Assert.Equal((2L, 181L), (listings.ViewModel.PageFilters.SectionId, listings.ViewModel.PageFilters.CategoryId));
        }

        [Fact]
        public void ACategoryChosenInATabIsKeptAsARecentCategoryUpToItsHiddenKey()
        {
            var main = App.Main();
            SeedCache();
            Show(main, CategoriesGenericFragment.NewInstance<CategoriesPopularFragment>(CategoriesViewMode.All));
            TapRow(main, 0);
            // The failure is found in the dump by its AddRecentItem frame, and its trace shows
            // that OnItemSelected called that method.
            var e = App.Recorded("at LocalCache.AddRecentItem");
            Assert.Contains("StringLookup", e);
            Assert.Contains("at mp.Fragments.CategoriesGenericFragment.OnItemSelected", e);
        }

        [Fact]
        public void AFilterChangedInTheFlyoutReachesTheResultsFiltersAndCountAndReloadsThem()
        {
            var main = App.Main();
            var listings = OpenFilters(main);
            Assert.IsType<ListingFiltersFragment>(main.SupportFragmentManager.FindFragmentByTag(ListingsFragment.TAG_FILTERFLYOUT).ChildFragmentManager.FindFragmentById(Resource.Id.innerFragment));
            // Only exceptions after this point are checked, so one raised while the results opened
            // cannot match.
            int before = AndroidHost.Exceptions.Count;
            Tap(main, Resource.Id.filter_buynowonly);
            Assert.True(listings.ViewModel.PageFilters.BuyNowOnly);
            // Buy-now-only on its own counts as one active filter.
            Assert.Equal(1, listings.ViewModel.PageFilters.FilterCount());
            // Changing a filter reloads the results at once, reaching SearchListings before the
            // StringLookup failure.
            var e = AndroidHost.Exceptions.Skip(before).Last();
            App.AssertHiddenString(e);
            Assert.Contains("ListingsFragment.FiltersChanged", e.ToString());
            Assert.Contains("MarketplaceClient.SearchListings", e.ToString());

            // Done closes the end drawer.
            Tap(main, Resource.Id.doneButton);
            Assert.False(main.FindViewById<DrawerLayout>(Resource.Id.drawer_layout).IsDrawerOpen(GravityCompat.End));
        }

        [Fact]
        public void TheConditionRowsAreLabelledByTheFormatterWhoseLabelsAreHidden()
        {
            var main = App.Main();
            OpenFilters(main);
            // Opening the condition rows asks ListingFormatter for each label, and that request
            // fails at StringLookup.
            Tap(main, Resource.Id.filter_condition);
            var e = AndroidHost.Exceptions.Last();
            App.AssertHiddenString(e);
            Assert.Contains("ListingFormatter.ItemConditionLabel", e.ToString());
            Assert.Contains("ListingFiltersFragment.SelectCondition", e.ToString());
        }

        [Fact]
        public void TheCategoryPageGoesFromTheSectionsToOnesCategoriesAndTheChosenCategoryIsFiltered()
        {
            var main = App.Main();
            SeedCache();
            var listings = OpenFilters(main);
            Tap(main, Resource.Id.filter_category);
            // The flyout's resetButton also serves as its title: it reads Category on this page
            // and Filters again on the main filter page.
            var title = main.SupportFragmentManager.FindFragmentByTag(ListingsFragment.TAG_FILTERFLYOUT).View.FindViewById<TextView>(Resource.Id.resetButton);
            Assert.Equal("Category", title.Text);
            Assert.Equal(ViewStates.Visible, main.FindViewById<ImageView>(Resource.Id.back).Visibility);
            Assert.Equal(new[] { "Vehicles" }, Rows(main));
            TapRow(main, 0);
            // Picking the section lists it again above its categories and already sets SectionId,
            // while CategoryId stays -1.
            Assert.Equal(new[] { "Vehicles", "Cars" }, Rows(main));
            Assert.Equal((2L, -1L), (listings.ViewModel.PageFilters.SectionId, listings.ViewModel.PageFilters.CategoryId));
            // Row 1 is Cars. Choosing it sets both ids, leaves the category page, and makes the
            // vehicle-make row visible; that row is Gone without this choice.
            TapRow(main, 1);
            Assert.Equal((2L, 181L), (listings.ViewModel.PageFilters.SectionId, listings.ViewModel.PageFilters.CategoryId));
            Assert.Equal(ViewStates.Gone, main.FindViewById<ImageView>(Resource.Id.back).Visibility);
            Assert.Equal("Filters", title.Text);
            Assert.Equal(ViewStates.Visible, main.FindViewById<TextView>(Resource.Id.filter_vehiclemake).Visibility);
        }

        [Fact]
        public void TheResultsSortFlyoutsChosenSortIsAppliedByDoneWhichClosesTheDrawer()
        {
            var main = App.Main();
            Show(main, ListingsFragment.NewInstance(new PageFilters { Query = "car" }, true));
            Tap(main, Resource.Id.listings_sort_button);
            Assert.IsType<ListingSortContainerFragment>(main.SupportFragmentManager.FindFragmentById(Resource.Id.filter_drawer));
            var drawer = main.FindViewById<DrawerLayout>(Resource.Id.drawer_layout);
            Assert.True(drawer.IsDrawerOpen(GravityCompat.End));
            // The sort list has four rows, and row 2 is "Price: low to high".
            Assert.Equal(new[] { "Newest first", "Most relevant", "Price: low to high", "Price: high to low" }, Rows(main));
            TapRow(main, 2);
            // Done stores the choice as SortBy in the listings section's ListingPage, closes the
            // drawer and runs the search again.
            Tap(main, Resource.Id.doneButton);
            Assert.Equal(PageParams.SortMode.ByPriceLowToHigh, MPApplication.Sections.Section<AppSectionListings>().ListingPage.SortBy);
            Assert.False(drawer.IsDrawerOpen(GravityCompat.End));
            App.AssertHiddenString(AndroidHost.Exceptions.Last());
            var screen = AndroidHost.DumpScreen();
            Assert.Contains("ListingsFragment.SortChanged", screen);
            Assert.Contains("MarketplaceClient.SearchListings", screen);
        }

        [Fact]
        public void APriceChosenFromItsListBecomesTheResultsMinimumAndTheFlyoutGoesBackToTheFilters()
        {
            var main = App.Main();
            SeedCache();
            var listings = OpenFilters(main);
            Tap(main, Resource.Id.filter_pricefrom);
            // The price rows come from the seeded generic prices, shown with a euro sign.
            Assert.Equal(new[] { "€1000", "€5000" }, Rows(main));
            TapRow(main, 1);
            // Row 1 is 5000. It becomes MinPrice and counts as one filter, and the flyout returns
            // to the filter page, so the list view is gone.
            Assert.Equal(5000m, listings.ViewModel.PageFilters.MinPrice);
            Assert.Equal(1, listings.ViewModel.PageFilters.FilterCount());
            Assert.NotNull(main.FindViewById<TextView>(Resource.Id.filter_pricefrom));
            Assert.Null(main.FindViewById<ListView>(Resource.Id.listvwpropvalues));
        }

        [Fact]
        public void ALettingSearchHidesThePricesAndShowsThePropertyRows()
        {
            var main = App.Main();
            var listings = OpenFilters(main);
            Assert.Equal(ViewStates.Gone, main.FindViewById<TextView>(Resource.Id.filter_vehiclemake).Visibility);
            // The service search-type row sets section 3 and category 247 and switches which
            // filter rows are shown.
            Tap(main, Resource.Id.filter_servicesearchtype);
            Assert.Equal((3L, 247L), (listings.ViewModel.PageFilters.SectionId, listings.ViewModel.PageFilters.CategoryId));
            foreach (var id in new[] { Resource.Id.filter_pricebetween, Resource.Id.filter_buynowonly, Resource.Id.filter_servicesearchtype })
                Assert.Equal(ViewStates.Gone, main.FindViewById<TextView>(id).Visibility);
            foreach (var id in new[] { Resource.Id.filter_productsearchtype, Resource.Id.filter_otherservicesearchtype, Resource.Id.filter_propertytype })
                Assert.Equal(ViewStates.Visible, main.FindViewById<TextView>(id).Visibility);
        }

        [Fact]
        public void KeywordsEnteredInTheirDialogBecomeTheResultsQuery()
        {
            var main = App.Main();
            var listings = OpenFilters(main);
            Tap(main, Resource.Id.filter_keywords);
            var flyout = main.SupportFragmentManager.FindFragmentByTag(ListingsFragment.TAG_FILTERFLYOUT);
            // Keywords open a SingleStringDialogFragment in the flyout's child manager, and Single
            // fails unless there is exactly one.
            var dialog = flyout.ChildFragmentManager.Fragments.OfType<SingleStringDialogFragment>().Single();
            AndroidHost.Act(() => dialog.View.FindViewById<EditText>(Resource.Id.edit_textEntry).Text = "bike");
            AndroidHost.Act(() => dialog.View.FindViewById<Button>(Resource.Id.edit_btnSave).PerformClick());
            // Saving puts the entered text into the results' Query.
            Assert.Equal("bike", listings.ViewModel.PageFilters.Query);
        }

        [Fact]
        public void TheJobsFilterButtonShowsTheJobFiltersWhoseChoiceReachesTheJobsList()
        {
            var main = App.Main();
            var saved = new Cache(null);
            // One job type is seeded, so the job-type list has a single row, "Full time".
            saved.m_JobTypes.Add(new StringId("Full time", (int)EJobType.FullTime));
            Assert.Equal(1, App.Await(((PageLoader)ServiceLocator.Api).ExecuteAsync(null, saved.Serialize())));
            // TapDrawerItem returns true only when the menu handled the id.
            Assert.True(App.TapDrawerItem(main, Resource.Id.nav_jobs));
            var jobs = Assert.IsType<JobsFragment>(Screen(main));
            Tap(main, Resource.Id.jobs_filters);
            Assert.True(main.FindViewById<DrawerLayout>(Resource.Id.drawer_layout).IsDrawerOpen(GravityCompat.End));
            var flyout = Assert.IsType<ListingFiltersContainerFragment>(main.SupportFragmentManager.FindFragmentById(Resource.Id.filter_drawer));
            Assert.IsType<JobFiltersFragment>(flyout.ChildFragmentManager.FindFragmentById(Resource.Id.innerFragment));
            Tap(main, Resource.Id.jobfilters_jobtype);
            // The job-type choice replaces the filters page inside the flyout with a
            // SelectListFragment, and picking a row returns to JobFiltersFragment.
            Assert.IsType<SelectListFragment>(flyout.ChildFragmentManager.FindFragmentById(Resource.Id.innerFragment));
            TapRow(main, 0);
            Assert.Equal(new[] { EJobType.FullTime }, jobs.Model.pf.JobType);
            var badge = main.FindViewById<TextView>(Resource.Id.jobs_filter_count);
            // The badge shows the count of chosen filters, which here is the one job type.
            Assert.Equal(("1", ViewStates.Visible), (badge.Text, badge.Visibility));
            Assert.IsType<JobFiltersFragment>(flyout.ChildFragmentManager.FindFragmentById(Resource.Id.innerFragment));
            // Clearing keeps only the query, and the search runs again.
            jobs.Model.pf.Query = "chef";
            int before = AndroidHost.Exceptions.Count;
            Tap(main, Resource.Id.jobs_clear_filters);
            Assert.Equal(ViewStates.Gone, badge.Visibility);
            Assert.Equal(("chef", 0), (jobs.Model.pf.Query, jobs.Model.pf.JobType.Length));
            // Clearing adds exactly one exception, from the search that runs again.
            Assert.Equal(before + 1, AndroidHost.Exceptions.Count);
        }
    }
}
