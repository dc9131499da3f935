using mp.Core.Models;
using RalmeMex;

namespace mp
{
	/// <summary>
	/// State of the listings section: the search filter, its paging window and sort, the category
	/// counts of the last search and the last query.
	/// </summary>
	class AppSectionListings
	{
		public SearchFilters ListingFilter { get; set; }
		public PageParams ListingPage { get; set; }
		public int[][] CategoryCounts { get; set; }
		/// <summary>
		/// -1 means no category (or subcategory) is chosen.
		/// </summary>
		public long ActiveCategoryID { get; set; }
		public long ActiveSubcategoryID { get; set; }
		public LocalCache.FilterState LastQuery { get; set; }


		public AppSectionListings()
		{
			ListingFilter = new SearchFilters();
			ListingPage = new PageParams();
			CategoryCounts = new int[0][];
			ActiveCategoryID = -1;
			ActiveSubcategoryID = -1;
		}


		/// <summary>
		/// Keeps the query just set in LastQuery for the next start.
		/// </summary>
		public void QueryJustAdded()
		{
			LocalCache.SaveFilterState(LastQuery);
		}
	}
}
