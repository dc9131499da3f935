/*
 * Paging and sort options for a request. The constructor starts at First 0 with Count 20, sorts by
 * relevance and sets MaxRecords to -1.
 */
namespace mp.Core.Models {
	public class PageParams {
		public enum SortMode
		{
			ByDate,
			ByRelevance,
			ByPriceLowToHigh,
			ByPriceHighToLow,
		}

		private int _First;
		public int First
		{
			get { return _First; }
			set { _First = value; }
		}


		private int _Count;
		public int Count
		{
			get { return _Count; }
			set { _Count = value; }
		}

		private int _MaxRecords;
		public int MaxRecords
		{
			get { return _MaxRecords; }
			set { _MaxRecords = value; }
		}

		private PageParams.SortMode _SortBy;
		public PageParams.SortMode SortBy
		{
			get { return _SortBy; }
			set { _SortBy = value; }
		}

		public PageParams ()
		{
			MaxRecords = -1;
			First = 0;
			Count = 20;
			SortBy = SortMode.ByRelevance;
		}
	}
}
