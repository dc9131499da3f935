using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Gms.Ads;
using AndroidX.RecyclerView.Widget;
using Newtonsoft.Json;
using RalmeMex;
using Xamarin.Essentials;
using mp.Activities;
using mp.Core.Models;
using mp.Core.ViewModels;

namespace mp.Fragments
{
	[FragmentOptions(HasDefaultMenu = true)]
	public partial class JobsFragment : LoadingFragmentBase, IFilterableFragment, IFilterableJobsFragment
	{
		public static string ARG_PAGEPARAMS = "JOBPAGE";
		public static string ARG_PAGEFILTERS = "JOBFILTERS";
		bool _paramsNeedSync = false;
		Button btnSortField;
		View btnRedoSearch;
		Button btnSortDirection;
		Button btnClearFilters;
		TextView txtFilterCount;
		View frameLayoutFilters;
		RecyclerView rvListings;
		TextView txtJobCount;
		JobListAdapter _jobAdapter;
		View frameLayoutNoResults;

		const int fm = 40;
		const bool _ads = true;

		public static string TAG_FILTERFLYOUT = "filterJobs";
		public static string TAG_SORTFLYOUT = "sortJobs";

		/// <summary>
		/// Creates a new instance of Jobs
		/// </summary>
		/// <returns>The instance.</returns>
		public static JobsFragment NewInstance(long categoryid)
		{
			JobsFragment frag = new JobsFragment();
			frag.BuildModels("", categoryid);
			return frag;
		}

		/// <summary>
		/// Creates a new instance of the Jobs fragment with the given query text.
		/// </summary>
		/// <returns>The instance.</returns>
		/// <param name="query">Query to run when jobs is first opened.</param>
		/// <param name="categoryid">List of Categories to use in filter</param>
		public static JobsFragment NewInstance(string query, long categoryid = -1)
		{
			JobsFragment frag = new JobsFragment();
			frag.BuildModels(query, categoryid);
			return frag;
		}

		public override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);

			OnSaveInstance(outState);
		}

		void OnSaveInstance(Bundle outState)
		{
			if (outState != null)
			{
				outState.PutString(ARG_PAGEPARAMS, JsonConvert.SerializeObject(this.Model.pp));
				outState.PutString(ARG_PAGEFILTERS, JsonConvert.SerializeObject(this.Model.pf));
			}
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			View v = inflater.Inflate(Resource.Layout.fragment_jobs, container, false);
			MobileAds.Initialize(Context);

			return v;
		}

		/// <summary>
		/// Do one-time initializations.
		/// </summary>
		public async override void OnTokenAcquired()
		{
			// A lone filter parameter becomes the ad context id; zero or several give -1, so no
			// single parameter is sent.
			long paramID = Model.pf.CategoryId.Length == 1 ? Model.pf.CategoryId[0] : -1;
			RefreshContextAd.SetContext((long)ContextAdPageIndex.Jobs, paramID);

			await BindData();
			// Cleared only after the load completes, so a change flagged while BindData runs is
			// overwritten and the next resume does not reload.
			_paramsNeedSync = false;
		}

		/// <summary>
		/// Refresh data on resume, if necessary.
		/// </summary>
		public async override void OnTokenAlreadyAcquired()
		{
			// Reload only when parameters were flagged as changed; otherwise just refresh the
			// filter display from the current model.
			if (_paramsNeedSync)
			{
				await BindData();
				_paramsNeedSync = false;
			}
			else
				SyncFilters();
		}

		/// <summary>
		/// Load the next page of listings when the end of the list is reached.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		async void OnEndOfListReached(object sender, System.EventArgs e)
		{
			// Skip paging once the model reports the end of the list or while offline, so repeated
			// end-of-list events do not fetch past the last page.
			if (!Model.EndOfListReached && IsOnline)
			{
				try
				{
					await FetchListings();
				}
				catch (ApiException)
				{
				}
				finally
				{
					BindModelToDisplay();
				}
			}
		}

		/// <summary>
		/// Fetch search results from server.
		/// </summary>
		/// <returns></returns>
		async Task<bool> GetServerData()
		{
			RefreshAdsState();

			var host = RealHostActivity;
			// An unusable host returns false, while being offline returns true with the old data
			// left in place and no spinner shown.
			if (!host.IsSafe())
				return false;

			if (!IsOnline)
				return true;

			//Show progress and clear data.
			host.ShowSpinner(true);
			// Reset paging to the first record before a fresh search so FetchListings starts from
			// zero instead of appending to the previous results.
			Model.ClearListings();
			Model.pp.First = 0;
			Model.pp.Count = 0;
			Model.pp.MaxRecords = 0;
			_jobAdapter.ClearItems();

			try
			{
				await FetchListings();
			}
			catch (ApiException)
			{
				return false;
			}
			finally
			{
				//Kill progress and update UI.
				BindModelToDisplay();
				// The host may have become unusable during the await, so it is checked again
				// before hiding the spinner.
				if (host.IsSafe())
					host.ShowSpinner(false);
			}

			return true;
		}

		/// <summary>
		/// Bind the UI to the filter.
		/// </summary>
		/// <returns>The data.</returns>
		void BindModelToDisplay()
		{
			BindListingsToDisplay();
			BindSearchCountToDisplay();
		}

		/// <summary>
		/// Bind the listings to display
		/// </summary>
		/// <returns></returns>
		void BindListingsToDisplay()
		{
			// Rebinds the full listing set each time, so paged results already in the model are
			// not lost.
			_jobAdapter.SetItems(Context, Model.Listings, null, false, true);
			_jobAdapter.NotifyDataSetChanged();

			ShowHideNoResults();
		}

		/// <summary>
		/// Bind the search count to display.
		/// </summary>
		/// <returns></returns>
		void BindSearchCountToDisplay()
		{
			txtJobCount.Text = string.Format(Resources.GetString(Resource.String.label_jobs_count), Model.pp.MaxRecords);
			int iFilterCount = Model.pf.FilterCount();

			// The filter badge is hidden when no filters are active; its text is still set to "0".
			txtFilterCount.SetVisibleOrGone(iFilterCount > 0);

			txtFilterCount.Text = iFilterCount.ToString().Trim();
		}

		/// <summary>
		/// Open the details of the clicked listing.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void OnListingClick(object sender, RVClickEventArgs e)
		{
			// Ids of zero or below (separator rows give -1) open nothing.
			long jobId = _jobAdapter.GetItemId(e.Position);
			if (jobId > 0)
			{
				Intent intent = JobDetailsActivity.NewIntent(Activity, jobId);
				StartActivity(intent);
			}
		}

		void OnSortFieldClick(object sender, System.EventArgs e)
		{
		}

		void ShowHideNoResults()
		{
			if (frameLayoutNoResults != null)
			{
				if (Model.Listings.Count == 0)
					frameLayoutNoResults.Visibility = ViewStates.Visible;
				else
					frameLayoutNoResults.Visibility = ViewStates.Gone;
			}
		}

		/// <summary>
		/// Show filter flyout
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void OnFilterClick(object sender, System.EventArgs e)
		{
			ShowFilterFlyout();
		}

		/// <summary>
		/// Clear all filters
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void OnClearFiltersClick(object sender, System.EventArgs e)
		{
			ClearFilters();
		}

		/// <summary>
		/// A filter has changed in the filter screen.
		/// </summary>
		public async void FiltersChanged()
		{
			// Update the filter UI before the reload so the count and badges match the new filters
			// while results load.
			BindFiltersToUI();
			await GetServerData();
		}

		public void FiltersClosed()
		{
		}

		/// <summary>
		/// The jobs found so far, the page asked for next and the filters of the search.
		/// </summary>
		internal JobsViewModel Model = new JobsViewModel();
		AdView adView;

		void BuildModels(string query, long categoryid)
		{
			Model.pf.Query = query;
			// -1 (or any id below 1) searches every category.
			if (categoryid > 0)
				Model.pf.CategoryId = new long[] { categoryid };
		}

		/// <summary>
		/// After a recreation the paging and filters come back from what OnSaveInstance wrote, and
		/// the next resume loads them.
		/// </summary>
		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			if (savedInstanceState != null && savedInstanceState.ContainsKey(ARG_PAGEFILTERS))
			{
				Model.pp = JsonConvert.DeserializeObject<PageParams>(savedInstanceState.GetString(ARG_PAGEPARAMS));
				Model.pf = JsonConvert.DeserializeObject<PageFiltersJobs>(savedInstanceState.GetString(ARG_PAGEFILTERS));
				_paramsNeedSync = true;
			}
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);
			adView = view.FindViewById<AdView>(Resource.Id.adView);
			frameLayoutFilters = view.FindViewById(Resource.Id.jobs_filters);
			txtFilterCount = view.FindViewById<TextView>(Resource.Id.jobs_filter_count);
			btnSortField = view.FindViewById<Button>(Resource.Id.jobs_sort_field);
			btnSortDirection = view.FindViewById<Button>(Resource.Id.jobs_sort_direction);
			btnClearFilters = view.FindViewById<Button>(Resource.Id.jobs_clear_filters);
			btnRedoSearch = view.FindViewById(Resource.Id.jobs_redo_search);
			txtJobCount = view.FindViewById<TextView>(Resource.Id.jobs_count);
			frameLayoutNoResults = view.FindViewById(Resource.Id.jobs_no_results);
			rvListings = view.FindViewById<RecyclerView>(Resource.Id.jobs_list);

			frameLayoutFilters.Click += OnFilterClick;
			btnClearFilters.Click += OnClearFiltersClick;
			btnSortField.Click += OnSortFieldClick;

			_jobAdapter = new JobListAdapter();
			_jobAdapter.ItemClick += OnListingClick;
			rvListings.SetLayoutManager(new LinearLayoutManager(Context));
			rvListings.SetAdapter(_jobAdapter);
			rvListings.AddOnScrollListener(new EndOfListListener(this));
		}

		/// <summary>
		/// Shows the filters, then loads the first page.
		/// </summary>
		async Task BindData()
		{
			BindFiltersToUI();
			await GetServerData();
		}

		/// <summary>
		/// A new view shows the jobs already loaded and the current filters.
		/// </summary>
		void SyncFilters()
		{
			BindListingsToDisplay();
			BindFiltersToUI();
		}

		/// <summary>
		/// The counts and the filter badge follow the filters; Clear shows only when there is
		/// something to clear.
		/// </summary>
		void BindFiltersToUI()
		{
			BindSearchCountToDisplay();
			btnClearFilters.SetVisibleOrGone(Model.pf.HasFilters());
		}

		/// <summary>
		/// Loads the fm jobs after the last page and appends them (First and Count are that page);
		/// the total comes with each page, and the list ends once every job found is loaded.
		/// </summary>
		async Task FetchListings()
		{
			int start = Model.pp.First + Model.pp.Count;
			var result = await ClientFact.FetchList("", 0, RealHostActivity, GetLoadingCT())
				.SearchJobs(start, fm, false, (SortMode)Model.pp.SortBy, Model.pf.ToSearchFilters());
			if (result.Item1 != System.Net.HttpStatusCode.OK || result.Item2 == null)
				throw new ApiException(result.Item1, "", true);

			foreach (var job in result.Item2.Items)
				Model.Listings.Add(new JobItemModel(job));
			Model.SetHeadings(start);
			Model.pp.First = start;
			Model.pp.Count = result.Item2.Items.Length;
			Model.pp.MaxRecords = result.Item2.TotalResults;
			Model.EndOfListReached = Model.pp.Count == 0 || Model.Listings.Count >= Model.pp.MaxRecords;
		}

		/// <summary>
		/// The banner asks again for an ad when the screen shows ads.
		/// </summary>
		void RefreshAdsState()
		{
			if (_ads && adView != null)
				adView.LoadAd(new AdRequest.Builder().Build());
		}

		/// <summary>
		/// The filters flyout goes into the filter drawer, where its jobs page edits this list's filters.
		/// </summary>
		void ShowFilterFlyout()
		{
			Activity.SupportFragmentManager.AddOrReplaceFragment(Resource.Id.filter_drawer, new ListingFiltersContainerFragment(), TAG_FILTERFLYOUT);
			(Activity as IFilterActivity)?.OpenFilterDrawer();
		}

		public PageFiltersJobs JobFilters => Model.pf;

		/// <summary>
		/// Every filter but the query goes, and the search runs again.
		/// </summary>
		void ClearFilters()
		{
			Model.pf.ClearAllButQuery();
			FiltersChanged();
		}

		/// <summary>
		/// The sort chosen in the sort flyout; the search runs again from the first page.
		/// </summary>
		public async void SortChanged(long lSortValue)
		{
			Model.pp.SortBy = (PageParams.SortMode)lSortValue;
			await GetServerData();
		}

		/// <summary>
		/// A scroll down that shows the last row asks for the next page.
		/// </summary>
		class EndOfListListener : RecyclerView.OnScrollListener
		{
			readonly JobsFragment fragment;

			public EndOfListListener(JobsFragment fragment)
			{
				this.fragment = fragment;
			}

			public override void OnScrolled(RecyclerView recyclerView, int dx, int dy)
			{
				var layout = (LinearLayoutManager)recyclerView.GetLayoutManager();
				if (dy > 0 && layout.FindLastVisibleItemPosition() == recyclerView.GetAdapter().ItemCount - 1)
					fragment.OnEndOfListReached(recyclerView, System.EventArgs.Empty);
			}
		}
	}
}
