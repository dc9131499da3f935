/*
 * Checks the search filters: PageFilters turning into search requests with ToSearchFilters, and
 * coming back through ToSavedSearch and the PageFilters constructor. It also checks how
 * FilterCount depends on the kind of search and how category counts become named rows.
 * PageFiltersJobs is checked the same way for job searches. The PageFilters tests start the app
 * first, because the rules read price kinds through ServiceLocator.
 */
using System;
using mp.Core.Models;
using RalmeMex;
using Xunit;

namespace mp.Tests
{
    // The filter rules read the price kind of a section and category through ServiceLocator, as
    // the screens do once the app has started.
    public class PageFiltersTests
    {
        /// <summary>
        /// xUnit builds a new instance for each fact, so App.Start runs before every test in this
        /// class.
        /// </summary>
        public PageFiltersTests()
        {
            App.Start();
        }

        static PageFilters Cars()
        {
            return new PageFilters { SectionId = 2, CategoryId = 181, Seller = "dealer", VehicleMake = "Ford", VehicleModel = "Focus", Fuel = 1, Transmission = 2, Doors = 5, MinPrice = 1000, ExcludeAgents = true };
        }

        static PageFilters Flats()
        {
            return new PageFilters { SectionId = 3, CategoryId = 248, PropertyTypes = new[] { 4, 6 }, Bedrooms = 2, HasPool = true, RegionId = 7, LocalityIds = new long[] { 70, 71 }, MaxPrice = 300000 };
        }

        static PageFilters Generic()
        {
            return new PageFilters { SectionId = 1, CategoryId = 12, Query = "sofa", Condition = ItemCondition.New, WantedOnly = true, MaxPrice = 500 };
        }

        [Fact]
        public void CarFiltersGoToTheSearchAndSurviveASavedSearch()
        {
            var sf = Cars().ToSearchFilters();
            Assert.Equal(("Ford", "Focus", 1, 2, 5, true), (sf.VehicleMake, sf.VehicleModel, sf.Fuel, sf.Transmission, sf.Doors, sf.ExcludeAgents));
            var back = new PageFilters(Cars().ToSavedSearch());
            // The saved search brings make and model back upper-cased. Unset MaxPrice returns as
            // PageFilters.MaxPriceValue, not null or zero.
            Assert.Equal(("FORD", "FOCUS", 1, 2, 5, true, 1000m, "dealer"), (back.VehicleMake, back.VehicleModel, back.Fuel, back.Transmission, back.Doors, back.ExcludeAgents, back.MinPrice, back.Seller));
            Assert.Equal(PageFilters.MaxPriceValue, back.MaxPrice);
        }

        [Fact]
        public void PropertyFiltersKeepTheirRegionThroughASavedSearch()
        {
            var sf = Flats().ToSearchFilters();
            Assert.Equal((7, 2, true), (sf.RegionId, sf.Bedrooms, sf.HasPool));
            Assert.Equal(new long[] { 70, 71 }, sf.LocalityIds);
            var flats = Flats();
            // ExcludeAgents is set on the property search too, to show it survives the saved
            // search outside vehicles.
            flats.ExcludeAgents = true;
            var back = new PageFilters(flats.ToSavedSearch());
            Assert.Equal((7, 2, true, 300000m, true), (back.RegionId, back.Bedrooms, back.HasPool, back.MaxPrice, back.ExcludeAgents));
            Assert.Equal(new[] { 4, 6 }, back.PropertyTypes);
            Assert.Equal(new long[] { 70, 71 }, back.LocalityIds);
        }

        [Fact]
        public void TheConditionIsSentAndSurvivesASavedSearch()
        {
            var sf = Generic().ToSearchFilters();
            // ItemCondition.New on the page is sent as FilterCondition.New in the search request.
            Assert.Equal(FilterCondition.New, sf.Condition);
            Assert.True(sf.WantedOnly);
            var back = new PageFilters(Generic().ToSavedSearch());
            Assert.Equal((ItemCondition.New, true, "sofa", 500m), (back.Condition, back.WantedOnly, back.Query, back.MaxPrice));
        }

        [Fact]
        public void FilterCountsFollowTheKindOfSearch()
        {
            // The same kind of check gives 8 for the car search, 6 for flats and 3 for the generic
            // one.
            Assert.Equal(8, Cars().FilterCount());
            Assert.Equal(6, Flats().FilterCount());
            Assert.Equal(3, Generic().FilterCount());
            // Marking the car search wanted-only drops its count from 8 to 3. An empty PageFilters
            // has no filter besides the category.
            var wantedCar = Cars();
            wantedCar.WantedOnly = true;
            Assert.Equal(3, wantedCar.FilterCount());
            Assert.False(new PageFilters().HasFilterExcludingCategory());
        }

        [Fact]
        public void CategoryCountsBecomeNamedRows()
        {
            var cache = new Cache(null);
            cache.m_CategoryMap.Add(12, new Category { Id = 12, Name = "Sofas" });
            // The entry {0, 12, 5} becomes "Sofas (5)" from the cache's category 12. The
            // one-element entry {1} gives no row.
            var filters = new PageFilters { CategoryCounts = new[] { new[] { 0, 12, 5 }, new[] { 1 } } };
            var row = Assert.Single(filters.GetCategoryList(cache));
            Assert.Equal("Sofas (5)", row.Text);
        }
    }

    public class PageFiltersJobsTests
    {
        [Fact]
        public void AClearedJobSearchHasNoFiltersAndEachChoiceCounts()
        {
            // A new job search starts with no filters. Region, job type, days since added and
            // closed jobs each add one, giving 4.
            var filters = new PageFiltersJobs();
            Assert.False(filters.HasFilters());
            filters.RegionId = new long[] { 3 };
            filters.JobType = new[] { (EJobType)1 };
            filters.AddedToSite = 7;
            filters.IncludeClosed = true;
            Assert.Equal(4, filters.FilterCount());
            var jf = filters.ToSearchFilters();
            // TitleOnly comes out true although it is never set here. RegionId stays a list in the
            // request.
            Assert.Equal((7, true, true), (jf.AddedToSite, jf.IncludeClosed, jf.TitleOnly));
            Assert.Equal(new long[] { 3 }, jf.RegionId);
        }
    }

}
