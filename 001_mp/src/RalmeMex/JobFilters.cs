/*
 * Holds the criteria for a job search and classifies it from what has been filled in:
 * IsQuerySearch looks only at the text and IsAdvancedSearch only at the other filters, so a search
 * can be both or neither. The constructor calls Clear, which sets the empty state that both tests
 * treat as unset. Setters store values as given, so assigning null to an array property makes
 * IsAdvancedSearch throw a NullReferenceException when it reads Length.
 */
namespace RalmeMex
{
    public class JobFilters
    {
        private long mUserId;
        private string mQuery;
        private long[] mCategoryId;
        private long[] mRegionId;
        private EJobType[] mJobType;
        private EEducationLevel[] mEducationLevel;
        private bool mIncludeClosed;
        private int mAddedToSite;
        private bool mTitleOnly;

        public long UserId 
        { 
            get { return this.mUserId; } 
            set { this.mUserId = value; } 
        }

        public string Query 
        { 
            get { return this.mQuery; } 
            set { this.mQuery = value; } 
        }

        public long[] CategoryId 
        { 
            get { return this.mCategoryId; } 
            set { this.mCategoryId = value; } 
        }

        public long[] RegionId 
        { 
            get { return this.mRegionId; } 
            set { this.mRegionId = value; } 
        }

        public EJobType[] JobType 
        { 
            get { return this.mJobType; } 
            set { this.mJobType = value; } 
        }

        public EEducationLevel[] EducationLevel 
        { 
            get { return this.mEducationLevel; } 
            set { this.mEducationLevel = value; } 
        }

        public bool IncludeClosed 
        { 
            get { return this.mIncludeClosed; } 
            set { this.mIncludeClosed = value; } 
        }

        public int AddedToSite 
        { 
            get { return this.mAddedToSite; } 
            set { this.mAddedToSite = value; } 
        }

        public bool TitleOnly 
        { 
            get { return this.mTitleOnly; } 
            set { this.mTitleOnly = value; } 
        }

        public JobFilters()
        {
            this.Clear();
        }

        /// <summary>
        /// UserId -1 and AddedToSite 0 fall outside the positive values IsAdvancedSearch counts,
        /// and the zero-length arrays give Length 0 instead of null.
        /// </summary>
        private void Clear()
        {
            this.UserId = -1;
            this.Query = "";
            this.CategoryId = new long[0];
            this.RegionId = new long[0];
            this.JobType = new EJobType[0];
            this.EducationLevel = new EEducationLevel[0];
            this.IncludeClosed = false;
            this.AddedToSite = 0;
            this.TitleOnly = true;
        }

        /// <summary>
        /// Null, empty and whitespace-only text, such as three spaces, all count as no query.
        /// </summary>
        public bool IsQuerySearch()
        {
            if (string.IsNullOrWhiteSpace(this.Query)) { return false; }
            return true;
        }

        public bool IsAdvancedSearch()
        {
            return this.isAdvancedSearch();
        }
        /// <summary>
        /// CategoryId counts only when it holds two or more ids, so {5} gives false and {5, 7}
        /// gives true; Query, IncludeClosed and TitleOnly never affect the result.
        /// </summary>
        private bool isAdvancedSearch()
        {
            if (this.UserId > 0|| this.RegionId.Length != 0 || this.CategoryId.Length > 1 || 
                    this.JobType.Length != 0 || this.EducationLevel.Length != 0 || this.AddedToSite > 0)
            {
                return true;
            }

            return false;
        }
    }
}
