/*
 * Loads listing search results in batches for an endless list and splices a rotating set of
 * featured listings into every twentieth row. GetListings reads the shared filter and sort from
 * the AppSectionListings section, requests the rows after those already held, and refreshes
 * Featured once its span is used up. It then inserts the featured items, marks watched ones and
 * appends the batch. It also writes paging state back to that section, which Reset zeroes, so this
 * model and the section must change together.
 */
using System;
using System.Net;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using Xamarin.Essentials;
using RalmeMex;
using mp.Core.Models;

namespace mp.Core.ViewModels
{
	public class ListingsViewModel
	{
		#region Fields

		private List<ListItemModel> listings;
		private List<ListItemModel> featured;

		/// <summary>
		/// Absolute row offset at which the current Featured set began; -1 means no set has been
		/// fetched yet.
		/// </summary>
		private int featuredForBatchAt;
		private int savedSearchId;
		private long lastResultId;

		private bool endOfListReached;
		private bool fromSearchQuery;

		private List<long> watchList;
		private bool watchListInited;

		/// <summary>
		/// A featured item goes at each absolute row that is a multiple of FEATURED_INTERVAL,
		/// cycling through the Featured set.
		/// </summary>
		private const int ITEMS_PER_BATCH = 20;
		private const int FEATURED_FETCH_COUNT = 8;
		private const int FEATURED_INTERVAL = 20;

		#endregion

		#region Properties

		public List<ListItemModel> Listings
		{ get { return listings; } set { listings = value; } }
		public List<ListItemModel> Featured
		{ get { return featured; } set { featured = value; } }

		public int FeaturedForBatchAt
		{ get { return featuredForBatchAt; } set { featuredForBatchAt = value; } }
		public int SavedSearchId
		{ get { return savedSearchId; } set { savedSearchId = value; } }
		public long LastResultId
		{ get { return lastResultId; } set { lastResultId = value; } }

		public bool EndOfListReached
		{ get { return endOfListReached; } set { endOfListReached = value; } }

		public bool FromSearchQuery
		{ get { return fromSearchQuery; } set { fromSearchQuery = value; } }

		//----

		public List<long> WatchList
		{ get { return watchList; } set { watchList = value; } }
		public bool WatchListInited
		{ get { return watchListInited; } set { watchListInited = value; } }

		//----

		#endregion

		/// <summary>
		/// Starts empty, with FeaturedForBatchAt at -1 so the first batch fetches the featured set.
		/// </summary>
		public ListingsViewModel()
		{
			listings = new List<ListItemModel>();
			featured = new List<ListItemModel>();
			featuredForBatchAt = -1;
			watchList = new List<long>();
		}

		//----

		public void Reset()
		{
			// Zeroing the shared page state and then clearing makes the next GetListings start
			// again from row zero.
			MPApplication.Sections.Section<AppSectionListings>().ListingPage.First = 0;
			MPApplication.Sections.Section<AppSectionListings>().ListingPage.Count = 0;
			MPApplication.Sections.Section<AppSectionListings>().ListingPage.MaxRecords = 0;

			ClearListings();
		}

		//----

		public void ClearListings()
		{
			Listings.Clear();

			Featured.Clear();

			EndOfListReached = false;
		}

		//----

		public async Task<List<ListItemModel>> GetListings(MarketplaceClient client, int maxRow = -1)
		{
			//Set the most recent scroll batch as the 'current listings'
			var currentlyDisplayedListings = new List<ListItemModel>();

			int first = Listings.Count();
			// With maxRow set, count fills up to and including that row: 5 held and maxRow 24
			// gives count 20, rows 5 to 24. With 30 held and maxRow 24 the count is -5, so nothing
			// is requested.
			int count = (maxRow == -1 ? ITEMS_PER_BATCH : (maxRow - Listings.Count() + 1));//If no max row is specified, always fetch the default amount of results

			if (count <= 0)
			{
				return currentlyDisplayedListings;
			}

			bool hasLocations = MPApplication.Sections.Section<AppSectionListings>().ListingFilter.LocalityIds.Length > 0;
			bool populateCategories = false;
			var filter = MPApplication.Sections.Section<AppSectionListings>().ListingFilter;

			var results = await client.SearchListings(first, (first + count - 1), hasLocations, populateCategories, 0, 0, 0, (SortMode)MPApplication.Sections.Section<AppSectionListings>().ListingPage.SortBy, filter);
			// Only OK proceeds. Unauthorized and NoContent throw with an empty message, and any
			// other code throws with a localised one.
			if (results.Item1 != HttpStatusCode.OK)
			{
				if (results.Item1 == HttpStatusCode.Unauthorized)
				{
					throw new ApiException(HttpStatusCode.Unauthorized, "", true);
				}
				else if (results.Item1 == HttpStatusCode.NoContent)
				{
					throw new ApiException(HttpStatusCode.NoContent, "", false);
				}
				else
				{
					throw new ApiException(results.Item1, MPApplication.GetLocalisedString("ErrorRetrievingListings"), false);
				}
			}

			var listingResults = results.Item2;

			//Add to list(s)
			currentlyDisplayedListings = listingResults.Items.Select(e => new ListItemModel(e)).ToList();

			LastResultId = listingResults.LastResultID;

			if (populateCategories)
			{
				MPApplication.Sections.Section<AppSectionListings>().CategoryCounts = listingResults.CategoryCounts;
			}

			// First batch: first 0, 20 rows and no Featured yet give parsedCountLimit 19, and the
			// -1 forces a fetch, after which FeaturedForBatchAt becomes max(0, -1 + 0) = 0. With 8
			// featured the span is 160, so the next refetch waits until parsedCountLimit reaches
			// 160, and FeaturedForBatchAt then becomes 160. Text searches skip this step.
			int totalCount = Listings.Count + currentlyDisplayedListings.Count;
			int featuredSpan = Featured.Count * FEATURED_INTERVAL;
			var parsedCountLimit = first + totalCount - 1;

			if (string.IsNullOrEmpty(filter.Query) && (FeaturedForBatchAt == -1 || parsedCountLimit >= (FeaturedForBatchAt + featuredSpan))) {
				var featuredResult = await client.GetListingsPage(
					MPApplication.Sections.Section<AppSectionListings>().ActiveCategoryID,
					MPApplication.Sections.Section<AppSectionListings>().ActiveSubcategoryID,
					-1,
					-1,
					FEATURED_FETCH_COUNT,
					FEATURED_FETCH_COUNT
				);

				if (featuredResult.Item1 == HttpStatusCode.OK) {
					Featured = featuredResult.Item2.Items.Select(e => new ListItemModel(e)).ToList();

					FeaturedForBatchAt = Math.Max(0, FeaturedForBatchAt + featuredSpan);
				} else {
					// This throws before the batch reaches Listings or ListingPage, so the call
					// yields no rows even though the main search succeeded.
					throw new ApiException(HttpStatusCode.NoContent, "", false);
				}
			}

			MPApplication.Sections.Section<AppSectionListings>().ListingPage.First = first;
			MPApplication.Sections.Section<AppSectionListings>().ListingPage.Count = totalCount;

			// MaxRecords is left untouched while a locality filter is active.
			if (!hasLocations) {
				MPApplication.Sections.Section<AppSectionListings>().ListingPage.MaxRecords = listingResults.TotalResults;
			}

			// Insertion runs before watch marking, so the inserted featured items are checked
			// against WatchList too.
			AddFeaturedItemsToListings(first, currentlyDisplayedListings);

			// Each ID shared by the batch and WatchList flags its first matching item as watched;
			// IsWatched is never cleared here.
			var watchedIds = currentlyDisplayedListings.Select(entry => entry.PKID).Intersect(WatchList).ToList();
			watchedIds.ForEach(id => {
				currentlyDisplayedListings.Find(e => e.PKID == id).IsWatched = true;
			});

			Listings.AddRange(currentlyDisplayedListings);

			// The check runs after featured insertion, so inserted items count toward the size
			// compared with count.
			if (currentlyDisplayedListings.Count < count)
			{
				EndOfListReached = true;
			}

			return currentlyDisplayedListings;
		}

		//----

		private void AddFeaturedItemsToListings(int first, List<ListItemModel> list)
		{
			int featuredCount = Featured.Count;
			if (featuredCount == 0) {
				return;
			}

			// Example: first 30 gives lastHundreds 10 and insertAt 10, so the first featured item
			// lands at absolute row 40, the next multiple of 20. With FeaturedForBatchAt 0 and 8
			// featured, featuredIdx is (40 / 20) % 8 = 2.
			int lastHundreds = first % FEATURED_INTERVAL;
			int insertAt = (lastHundreds == 0 ? 0 : (FEATURED_INTERVAL - lastHundreds));

			int index = insertAt;

			int featuredIdx = ((first + insertAt - FeaturedForBatchAt) / FEATURED_INTERVAL) % featuredCount;
			// The remainder is negative when the batch starts before FeaturedForBatchAt, and
			// adding featuredCount brings the index back into range.
			if (featuredIdx < 0) {
				featuredIdx += featuredCount;
			}

			while (index < list.Count) {
				var listing = Featured[featuredIdx];
				// A featured item already in the batch is moved rather than duplicated, so the
				// step stays 20. A fresh insert shifts later rows by one, so the step becomes 21,
				// keeping 20 regular rows between featured ones.
				int foundAt = list.FindIndex(item => item.PKID == listing.PKID);
				int insertedFeaturesCount = 0;
				if (foundAt >= 0) {
					list.RemoveAt(foundAt);
					--insertedFeaturesCount;//Decrease inserted offset
				}
				list.Insert(index, listing);
				// The Featured object itself is inserted and its layout forced, so the same
				// instance can appear in several batches.
				list[index].ViewType = ListItemModel.ListingViewType.HorizontalFeatured;
				++insertedFeaturesCount;//Increase inserted offset

				featuredIdx = (featuredIdx + 1) % featuredCount;
				index += FEATURED_INTERVAL + insertedFeaturesCount;
			}
		}

		//----

		public void SaveLastQuery()
		{
			var searchQuery = MPApplication.Sections.Section<AppSectionListings>().ListingFilter.Query;
			if (!string.IsNullOrEmpty(searchQuery) || string.IsNullOrWhiteSpace(MPApplication.Sections.Section<AppSectionListings>().ListingFilter.Query))
			{
				// Snapshots the query, sort order and loaded row count into LastQuery before the
				// section is notified through QueryJustAdded.
				MPApplication.Sections.Section<AppSectionListings>().LastQuery = new LocalCache.FilterState
				{
					FilterQuery = searchQuery,
					FilterSortOrder = (int)MPApplication.Sections.Section<AppSectionListings>().ListingPage.SortBy,
					FilterPageSize = MPApplication.Sections.Section<AppSectionListings>().ListingPage.Count
				};
			}

			//----
			MPApplication.Sections.Section<AppSectionListings>().QueryJustAdded();
			//----
		}

		//----

		/// <summary>
		/// The filters the results screen shows; SavePageFilters makes them the ones searched.
		/// </summary>
		public PageFilters PageFilters { get; set; } = new PageFilters();

		public bool IsLoading { get; set; }

		public void SavePageFilters()
		{
			// Replaces the shared search filter wholesale with one built from PageFilters.
			// GetListings reads it on its next call, but rows already held stay until
			// ClearListings or Reset runs.
			MPApplication.Sections.Section<AppSectionListings>().ListingFilter = PageFilters.ToSearchFilters();
			MPApplication.Sections.Section<AppSectionListings>().ActiveCategoryID = PageFilters.CategoryId;
		}
	}
}
