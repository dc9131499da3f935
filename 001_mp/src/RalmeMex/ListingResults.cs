/*
 * Holds one page of listing search results: counts, the main category and section, the last
 * result's id, per-category counts and the listed items. The constructor sets -1 for category and
 * section and empty arrays.
 */
namespace RalmeMex
{
    public class ListingResults
    {
        public int TotalResults { get; set; }
        public int Results { get; set; }
        public long MainCategory { get; set; }
        public long MainSection { get; set; }
        public long LastResultID { get; set; }
        public string MainSecType { get; set; }
        /// <summary>
        /// Jagged array of integer rows; it starts empty rather than null.
        /// </summary>
        public int[][] CategoryCounts { get; set; }
        public ListItem[] Items { get; set; }

        public ListingResults()
        {
            TotalResults = 0;
            Results = 0;
            MainCategory = -1;
            MainSection = -1;
            LastResultID = 0;
            MainSecType = "";
            CategoryCounts = new int[0][];
            Items = new ListItem[0];
        }
    }
}
