/*
 * Holds the filter state for a job search page and converts it to JobFilters. Unset values are
 * empty arrays, -1 for UserId and AddedToSite, and TitleOnly set to true. init sets Query and
 * UserId, then delegates to ClearAllButQuery, so the constructor and a reset share one set of
 * defaults. FilterCount drives both HasFilters and IsAdvancedSearch.
 */
using RalmeMex;

namespace mp.Core.Models {
	public class PageFiltersJobs {
		private string _Query;
		public string Query {
			get { return _Query; }
			set { _Query = value; }
		}
		
		private long _UserId;
		public long UserId {
			get { return _UserId; }
			set { _UserId = value; }
		}
		
		private long[] _CategoryId;
		public long[] CategoryId {
			get { return _CategoryId; }
			set { _CategoryId = value; }
		}
		
		private long[] _RegionId;
		public long[] RegionId {
			get { return _RegionId; }
			set { _RegionId = value; }
		}
		
		private EEducationLevel[] _EducationLevel;
		public EEducationLevel[] EducationLevel {
			get { return _EducationLevel; }
			set { _EducationLevel = value; }
		}
		
		private EJobType[] _JobType;
		public EJobType[] JobType {
			get { return _JobType; }
			set { _JobType = value; }
		}
		
		private bool _IncludeClosed;
		public bool IncludeClosed {
			get { return _IncludeClosed; }
			set { _IncludeClosed = value; }
		}
		
		private int _AddedToSite;
		public int AddedToSite {
			get { return _AddedToSite; }
			set { _AddedToSite = value; }
		}
		
		private bool _TitleOnly;
		public bool TitleOnly {
			get { return _TitleOnly; }
			set { _TitleOnly = value; }
		}
		public const string Default = "";

		public PageFiltersJobs() {
			init();
		}

		private void init() {
			Query = PageFilters.Default;
			UserId = -1;
			this.ClearAllButQuery();
		}

		/// <summary>
		/// TitleOnly resets to true; closed jobs are left out, as JobFilters leaves them.
		/// </summary>
		public void ClearAllButQuery() {
			// Leaves Query and UserId untouched.
			CategoryId = new long[]{ };
			RegionId = new long[]{ };
			EducationLevel = new EEducationLevel[]{ };
			JobType = new EJobType[]{ };
			IncludeClosed = false;
			AddedToSite = -1;
			TitleOnly = true;
		}

		public string GetCategoriesString() {
			return ServiceLocator.Formatter.GetCategoryNames(CategoryId, "");
		}


		public string GetRegionString() {
			return ServiceLocator.Formatter.GetRegionNames(RegionId, "");
		}


		public string GetEducationLevelString() {
			return ServiceLocator.Formatter.EducationLevelLabels(EducationLevel, "");
		}


		public string GetJobTypeString() {
			return ServiceLocator.Formatter.JobTypeLabels(JobType, "");
		}

		public string GetAddedToSiteString() {
			return ServiceLocator.Formatter.FormatAmount(AddedToSite, "");
		}

		public bool IsAdvancedSearch() {
			return HasFilters();
		}

		public bool IsQuerySearch() {
			if (string.IsNullOrWhiteSpace(Query)) {
				return false;
			}
			return true;
		}

		public bool HasFilters() {
			return (FilterCount() > 0);
		}


		/// <summary>
		/// Counts each non-empty array, a positive AddedToSite and IncludeClosed; Query, UserId and
		/// TitleOnly never count. All four arrays must be non-null. AddedToSite of 0 or the default
		/// -1 counts as unset, so 7 adds one and 0 adds nothing.
		/// </summary>
		public int FilterCount() {
			int count = 0;
			if (RegionId.Length > 0) {
				count++;
			}
			if (CategoryId.Length > 0) {
				count++;
			}
			if (JobType.Length > 0) {
				count++;
			}
			if (EducationLevel.Length > 0) {
				count++;
			}
			if (AddedToSite > 0) {
				count++;
			}
			if (IncludeClosed == true) {
				count++;
			}
			return count;
		}

		/// <summary>
		/// Copies every field as it is, including unset sentinels, so JobFilters receives -1 and
		/// empty arrays rather than omitted values.
		/// </summary>
		public JobFilters ToSearchFilters() {
			return new JobFilters {
				UserId = UserId,
				CategoryId = CategoryId,
				Query = Query,
				RegionId = RegionId,
				JobType = JobType,
				EducationLevel = EducationLevel,
				IncludeClosed = IncludeClosed,
				AddedToSite = AddedToSite,
				TitleOnly = TitleOnly,
			};
		}
	}
}
