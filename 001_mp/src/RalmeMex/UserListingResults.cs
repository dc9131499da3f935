/*
 * Holds a user's listing items with total, expired and result counts and per-category counts.
 */
namespace RalmeMex
{
    public class UserListingResults
    {
        public int TotalResults { get; set; }
        public int TotalExpired { get; set; }
        public int Results { get; set; }
        public int[][] CategoryCounts { get; set; }
        public ListItem[] Items { get; set; }

        /// <summary>
        /// Starts every count at zero and both arrays empty, so an unfilled result reads as no
        /// listings rather than as nulls.
        /// </summary>
        public UserListingResults()
        {
            TotalResults = 0;
            TotalExpired = 0;
            Results = 0;
            CategoryCounts = new int[0][];
            Items = new ListItem[0];
        }
    }
}
