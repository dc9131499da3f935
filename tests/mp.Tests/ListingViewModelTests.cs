/*
 * Tests the listing, job and paged view models directly, without screens. ListingsViewModelTests
 * covers featured rows mixed into a batch, reached by reflection on the private
 * AddFeaturedItemsToListings, plus skipping loaded rows, Reset and SaveLastQuery.
 * ListItemModelTests builds rows from ListItem data and checks their spec icons, price text and
 * image label. PagedListingsViewModelTests covers clearing, tab lists and how far page loads get.
 * JobsViewModelTests checks how SetHeadings marks date sections. Several tests write to the shared
 * MPApplication.Sections listings section and read it back through the same object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using mp.Core.Models;
using mp.Core.ViewModels;
using RalmeMex;
using Xunit;

namespace mp.Tests
{
    public class ListingsViewModelTests
    {
        static List<ListItemModel> Rows(int from, int to)
        {
            // Builds rows with PKIDs from through to inclusive: Rows(1, 45) gives 45 rows, Rows(7,
            // 7) gives one.
            return Enumerable.Range(from, to - from + 1).Select(i => new ListItemModel { PKID = i }).ToList();
        }

        static List<ListItemModel> Interleave(ListingsViewModel vm, int first, List<ListItemModel> batch)
        {
            // Invoke passes the batch's first offset and the list itself. The method changes that
            // list in place, which is why the same list is returned.
            typeof(ListingsViewModel).GetMethod("AddFeaturedItemsToListings", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(vm, new object[] { first, batch });
            return batch;
        }

        [Fact]
        public void AFeaturedItemOpensEveryTwentyRowsInTurn()
        {
            var vm = new ListingsViewModel { FeaturedForBatchAt = 0, Featured = Rows(901, 903) };
            var batch = Interleave(vm, 0, Rows(1, 45));
            // The featured rows land at 0, 21 and 42: each opens a run of twenty ordinary rows, so
            // the slots step by 21 through the 48 rows (45 plus 3 inserted).
            Assert.Equal(new long[] { 901, 902, 903 }, new[] { 0, 21, 42 }.Select(i => batch[i].PKID));
            Assert.Equal(ListItemModel.ListingViewType.HorizontalFeatured, batch[21].ViewType);
            // Called again with offset 25 on rows 26 to 45, row 903 appears at index 15. Placement
            // therefore depends on the offset passed in, not only on the batch's own indexes.
            var later = Interleave(vm, 25, Rows(26, 45));
            Assert.Equal(903, later[15].PKID);
        }

        [Fact]
        public void AFeaturedItemAlreadyInTheBatchMovesToItsSlot()
        {
            var vm = new ListingsViewModel { FeaturedForBatchAt = 0, Featured = Rows(7, 7) };
            // Featured row 7 is already in the batch, and the count stays 10, so it is moved to
            // index 0 rather than added twice.
            var batch = Interleave(vm, 0, Rows(1, 10));
            Assert.Equal(10, batch.Count);
            Assert.Equal(7, batch[0].PKID);
        }

        [Fact]
        public void RowsAlreadyLoadedAreNotFetchedAgain()
        {
            var vm = new ListingsViewModel();
            vm.Listings.AddRange(Rows(1, 5));
            // Five rows are held and the request starts at 3, so GetListings returns an empty
            // result.
            Assert.Empty(App.Await(vm.GetListings(null, 3)));
        }

        [Fact]
        public void ResetStartsTheSectionPagingAgainFromTheTop()
        {
            var page = MPApplication.Sections.Section<AppSectionListings>().ListingPage;
            // Nonzero paging values make the reset visible on the shared section page.
            page.First = 40; page.Count = 20; page.MaxRecords = 300;
            var vm = new ListingsViewModel { EndOfListReached = true };
            vm.Listings.AddRange(Rows(1, 3));
            // Reset zeroes the shared section's First, Count and MaxRecords, empties Listings and
            // clears EndOfListReached.
            vm.Reset();
            Assert.Equal((0, 0, 0), (page.First, page.Count, page.MaxRecords));
            Assert.Empty(vm.Listings);
            Assert.False(vm.EndOfListReached);
        }

        [Fact]
        public void TheLastQueryKeepsItsSortOrderAndPageSizeThenIsStoredUnderAHiddenKey()
        {
            App.Start();
            var section = MPApplication.Sections.Section<AppSectionListings>();
            section.ListingFilter.Query = "sofa";
            section.ListingPage.SortBy = PageParams.SortMode.ByPriceHighToLow;
            section.ListingPage.Count = 40;
            section.ActiveCategoryID = 12;
            // SaveLastQuery throws, and App.AssertHiddenString checks the exception, yet
            // section.LastQuery has been filled before that point.
            App.AssertHiddenString(Assert.ThrowsAny<Exception>(() => new ListingsViewModel().SaveLastQuery()));
            // ByPriceHighToLow is stored as the number 3, and page size 40 is kept as given.
            Assert.Equal(("sofa", 3, 40), (section.LastQuery.FilterQuery, section.LastQuery.FilterSortOrder, section.LastQuery.FilterPageSize));
        }

    }

    public class ListItemModelTests
    {
        public ListItemModelTests()
        {
            // xUnit creates a new instance for each test, so App.Start runs before every test in
            // this class.
            App.Start();
        }

        static ListItemModel Row(EExtraParamsType type, string[] text, string[] values, int section = 1)
        {
            // Section id defaults to 1. The text and values arrays are the row's extra params,
            // matched by index.
            return new ListItemModel(new ListItem { SectionId = section, ExtraParamsType = type, N_Params = new ItemExtraParams { Text = text, Values = values } });
        }

        [Fact]
        public void PropertyRowsShowBedroomsOnlyWhenThereAreSome()
        {
            var row = Row(EExtraParamsType.Property, new[] { "Flat", "2 beds", "Centro" }, new[] { "4", "2", "9" });
            // Property rows put beds first, then type, then locality, and the beds label comes
            // from text index 1.
            Assert.Equal(new[] { ItemSpecIcon.Property_Beds, ItemSpecIcon.Property_Type, ItemSpecIcon.Locality }, row.Specs.Select(s => s.IconRes));
            Assert.Equal("2 beds", row.Specs[0].Label);
            // A beds value of "0" drops the beds spec, leaving type and locality.
            Assert.Equal(2, Row(EExtraParamsType.Property, new[] { "Flat", "0 beds", "Centro" }, new[] { "4", "0", "9" }).Specs.Count);
        }

        [Fact]
        public void VehicleRowsShowDoorsImportAndTransmission()
        {
            var text = new[] { "", "", "", "5 doors", "", "Manual", "Imported" };
            var row = Row(EExtraParamsType.Vehicle, text, new[] { "0", "0", "0", "5", "0", "1", "1" });
            // Doors, import and transmission come from indexes 3, 6 and 5, in that order. The zero
            // values and empty texts at the other indexes add no spec.
            Assert.Equal(new[] { "5 doors", "Imported", "Manual" }, row.Specs.Select(s => s.Label));
            // Import value "0" drops the import spec, leaving two.
            Assert.Equal(2, Row(EExtraParamsType.Vehicle, text, new[] { "0", "0", "0", "5", "0", "1", "0" }).Specs.Count);
        }

        [Fact]
        public void AFreeItemHasNoPriceText()
        {
            // A price of 0 gives an empty Price string, not a formatted zero.
            Assert.Equal("", new ListItemModel(new ListItem { Price = 0 }).Price);
        }

        [Fact]
        public void PropertyListingsAreLabelledWithTheirSellerType()
        {
            // Section 3 rows take their label from the seller type, and Developer is labelled
            // "Owner". A section 1 row gets no label, even with CategoryId 3.
            Assert.Equal("Agent", new ListItemModel(new ListItem { SectionId = 3, PropertySellerType = EPropertySellerType.Agent }).ImageLabel);
            Assert.Equal("Owner", new ListItemModel(new ListItem { SectionId = 3, PropertySellerType = EPropertySellerType.Developer }).ImageLabel);
            Assert.Equal("", new ListItemModel(new ListItem { SectionId = 1, CategoryId = 3, PropertySellerType = EPropertySellerType.Agent }).ImageLabel);
        }
    }

    public class PagedListingsViewModelTests
    {
        [Fact]
        public void ARefreshCanKeepTheSelectionAndZeroesTheCounts()
        {
            var page = new MyListingsPageViewModel { MaxRecords = 12, ExpiredRecords = 3 };
            page.Listings.Add(new ListItemModel { PKID = 5 });
            page.SelectedItems.Add(5);
            // ClearItems(false) empties the listings and zeroes both counts but keeps
            // SelectedItems. ClearItems(true) also clears the selection.
            page.ClearItems(false);
            Assert.Equal((0, 0, 0), (page.Listings.Count, page.MaxRecords, page.ExpiredRecords));
            Assert.Equal(new long[] { 5 }, page.SelectedItems);
            page.ClearItems(true);
            Assert.Empty(page.SelectedItems);
        }

        [Fact]
        public void TabsAndTheirTitlesStayInStep()
        {
            var mine = new MyListingsViewModel();
            App.Await(mine.GetPages(""));
            // A second GetPages call must not duplicate entries: ids and titles each stay at one.
            App.Await(mine.GetPages(""));
            Assert.Equal((1, 1), (mine.PageIds.Count, mine.PageTitles.Count));
            var watched = new WatchedListingsViewModel();
            watched.PageTitles.Add("old");
            // GetPages throws here, yet it leaves one page id and an empty title list, so the
            // stale "old" title was cleared before the failure.
            App.AssertHiddenString(Assert.ThrowsAny<Exception>(() => App.Await(watched.GetPages(""))));
            Assert.Equal(new long[] { 1 }, watched.PageIds);
            Assert.Empty(watched.PageTitles);
        }

        [Fact]
        public void PagesLoadThroughTheAppClientsUpToTheHiddenRequest()
        {
            App.Start();
            // Each load must fail, and its stack trace shows which client method it reached.
            var e = Assert.ThrowsAny<Exception>(() => App.Await(new MyListingsPageViewModel().GetListings("", 0, 0, 20, MyListingsViewMode.ShowAll, MyListingsSortMode.MostRecent, "", CancellationToken.None)));
            Assert.Contains("GetMyListings", e.ToString());
            // WatchItem(1, 5) is the one watched entry, and the load reaches GetListingsByIds
            // before failing.
            e = Assert.ThrowsAny<Exception>(() => App.Await(new WatchedListingsPageViewModel().GetListings("", new[] { new WatchItem(1, 5) }, 1, null, CancellationToken.None)));
            Assert.Contains("GetListingsByIds", e.ToString());
            App.AssertHiddenString(e);
        }
    }

    public class JobsViewModelTests
    {
        static JobItemModel Job(string date)
        {
            return new JobItemModel(new JobItem { DateAdded = date });
        }

        [Fact]
        public void EachNewDateOpensASection()
        {
            var vm = new JobsViewModel();
            vm.Listings.AddRange(new[] { Job("2024-05-02 10:00"), Job("2024-05-02 08:00"), Job("2024-05-01"), Job("2024-05-01"), Job("2024-04-30") });
            vm.Listings[4].ViewType = JobItemModel.JobViewType.SmallCarousel;
            // Starting at 0, a row opens a section when its date differs from the previous row's.
            // The 10:00 and 08:00 rows of one day therefore share one heading.
            vm.SetHeadings(0);
            Assert.Equal(new[] { true, false, true, false, true }, vm.Listings.Select(j => j.IsFirstInSection));
            // A row that opens a section switches to the view type with a heading.
            Assert.Equal(JobItemModel.JobViewType.Horizontal_WithHeading, vm.Listings[2].ViewType);
            // A SmallCarousel row keeps its view type even when it opens a section.
            Assert.Equal(JobItemModel.JobViewType.SmallCarousel, vm.Listings[4].ViewType);
        }

        [Fact]
        public void AnAppendedBatchIsMarkedFromWhereItStarts()
        {
            var vm = new JobsViewModel();
            vm.Listings.AddRange(new[] { Job("2024-05-02"), Job("2024-05-02"), Job("2024-05-01") });
            // Starting at 1 leaves row 0 untouched, and row 1 is compared with it, so only the
            // date change at row 2 opens a section.
            vm.SetHeadings(1);
            Assert.Equal(new[] { false, false, true }, vm.Listings.Select(j => j.IsFirstInSection));
        }
    }
}
