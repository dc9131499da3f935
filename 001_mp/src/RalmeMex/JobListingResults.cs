/*
 * Carries the outcome of a job search: two counts, the matching JobItem array, and the category
 * name and searched-for text. The constructor fills every field with zero, an empty array or an
 * empty string, so a fresh instance can be read without null checks; for example, Items.Length is
 * 0.
 */
namespace RalmeMex
{
    public class JobListingResults
    {
        /// <summary>
        /// TotalResults, Results and Items.Length are set independently; nothing here keeps them
        /// equal or keeps Results at or below TotalResults.
        /// </summary>
        private int TotalResultsField;
        private int ResultsField;
        private JobItem[] ItemsField;
        private string CategoryNameField;
        private string SearchedForField;

        public int TotalResults
        {
            get
            {
                return this.TotalResultsField;
            }
            set
            {
                this.TotalResultsField = value;
            }
        }

        public int Results
        {
            get
            {
                return this.ResultsField;
            }
            set
            {
                this.ResultsField = value;
            }
        }

        public JobItem[] Items
        {
            get
            {
                return this.ItemsField;
            }
            set
            {
                this.ItemsField = value;
            }
        }

        public string CategoryName
        {
            get
            {
                return this.CategoryNameField;
            }
            set
            {
                this.CategoryNameField = value;
            }
        }

        public string SearchedFor
        {
            get
            {
                return this.SearchedForField;
            }
            set
            {
                this.SearchedForField = value;
            }
        }

        public JobListingResults()
        {
            this.TotalResults = 0;
            this.Results = 0;
            this.Items = new JobItem[0];
            this.CategoryName = "";
            this.SearchedFor = "";
        }
    }
}
