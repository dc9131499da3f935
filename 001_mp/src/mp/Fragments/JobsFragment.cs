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
using MPWidgets;
using Google.Android.Material.FloatingActionButton;
using Xamarin.Essentials;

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
			long paramID = Model.pf.ParamInfoList.Length == 1 ? Model.pf.ParamInfoList[0] : -1;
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
			JobModel.ClearData(Model);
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
			txtJobCount.Text = string.Format(Localized.GetText(LocalizedString.J52_ValFoundCountFormat), Util.GetJobCount(Model.pp));
			int iFilterCount = Filters.GetFilterCount(Model.pf);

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
			// The clicked position is adjusted by CenterMe before lookup; ids of zero or below
			// open nothing.
			long jobId = _jobAdapter.GetItemId(CenterMe.GetViewOffset(e));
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
	}
}
