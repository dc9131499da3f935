using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Content;
using Android.App;
using System;
using AndroidX.Fragment.App;
using RalmeMex;
using Newtonsoft.Json;
using AndroidX.RecyclerView.Widget;
using Android.Gms.Ads;
using Autofac;
using AndroidX.LocalBroadcastManager.Content;
using Polly;
using mp;
using System.Runtime.CompilerServices;
using mp.Services;
using mp.Activities;
using mp.DI;
using Microsoft.Extensions.DependencyInjection;

namespace mp.Fragments
{
    /// <summary>
    /// A fragment representing a list of Items.
    /// </summary>
    [FragmentOptions(HasDefaultMenu = true)]
    public partial class ListingsFragment : LoadingFragmentBase, IFilterableFragment
    {
        #region Members
        private Button btnFilter, btnSort, btnReset;
        private View vgTabs;
        private RecyclerView recyclerView;
        private TextView tvCount, tvFilterCount;
        private ListingSection adapter;
        private View vgNoDataFound;
        private bool mbFirstLoad = true;
        public static string ARG_PAGEFILTERS = "pageFilters";
        public static string ARG_SAVEDSEARCHID = "savedSearchId";
        public static string ARG_FROMSEARCHQUERY = "fromSearchQuery";
        public static string TAG_FILTERFLYOUT = "FilterFlyout";
        public static string TAG_SORTFLYOUT = "SortFlyout";
        public static int OP_GETLISTINGS = 1;
        private const int defaultLoadCount = 4;
        private const bool TrackAdClicks = true;
        private WatchedStatusReceiver broadcastReceiver;
        #endregion
        #region Lifecycle
        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            // Filters are stored as JSON because a bundle holds only simple values; whatever
            // restores them has to read this key back with the same serializer.
            outState.PutString(ARG_PAGEFILTERS, JsonConvert.SerializeObject(ViewModel.PageFilters));
            // The saved-search id and the from-search flag are saved next to the filters so a
            // recreated fragment starts from the same search state.
            outState.PutInt(ARG_SAVEDSEARCHID, ViewModel.SavedSearchId);
            outState.PutBoolean(ARG_FROMSEARCHQUERY, ViewModel.FromOtherSearchQuery);
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
                                           Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_listings_list, container, false);
            MobileAds.Initialize(Context);
            return view;
        }

        #region Window Focus
        public void OnWindowFocusChanged(bool focusHasChanged)
        {
            if (ViewModel.FromOtherSearchQuery && ViewModel.PageFilters.HasFilterExcludingCategory())
            {
                SearchesManager.ClearSearchIdentifiers();
                ShowTutorial(btnFilter);
            }
        }

        private void ShowTutorial(View view)
        {
        }
        #endregion

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
        }

        /// <summary>
        /// A first token acquisition always shows the loading state before syncing the search id;
        /// mbFirstLoad is cleared only after that await, so an OnTokenAlreadyAcquired that arrives
        /// during the sync still takes the first-load path.
        /// </summary>
        public override async void OnTokenAcquired()
        {
            ShowLoading();
            await UpdateSearchIdIfNecessaryAsync();
            mbFirstLoad = false;
        }
        /// <summary>
        /// When a token already exists, the first call syncs the search id like a fresh token
        /// would; every later call only refreshes the list.
        /// </summary>
        public override async void OnTokenAlreadyAcquired()
        {
            if (mbFirstLoad)
            {
                await UpdateSearchIdIfNecessaryAsync();
                mbFirstLoad = false;
            }
            else
            {
                RefreshList();
            }
        }

        #region OnAttach/OnDetach Lifelcycle
        /// <summary>
        /// The receiver is registered on attach and removed on detach, so watch updates also reach
        /// a fragment whose view is gone; UpdateWatchedStatus must cope with that.
        /// </summary>
        public override void OnAttach(Context context)
        {
            base.OnAttach(context);
            RegisterBroadcast();
        }

        public override void OnDetach()
        {
            base.OnDetach();
            UnregisterBroadcast();
        }
        #endregion
        #region Broadcast Listener
        public void RegisterBroadcast()
        {
            broadcastReceiver = new WatchedStatusReceiver(this);
            // This action string must match both the one the sender broadcasts and the case in
            // WatchedStatusReceiver.OnReceive.
            var intentFilter = new IntentFilter("com.obvato.android.startupbox.actions.SOME_ACTION");
            LocalBroadcastManager.GetInstance(Context).RegisterReceiver(broadcastReceiver, intentFilter);
        }

        public void UnregisterBroadcast()
        {
            // broadcastReceiver is replaced on every attach, so only the latest one is
            // unregistered here.
            LocalBroadcastManager.GetInstance(Context).UnregisterReceiver(broadcastReceiver);
        }

        private class WatchedStatusReceiver : BroadcastReceiver
        {
            ListingsFragment fragment;

            public WatchedStatusReceiver(ListingsFragment fragment)
            {
                this.fragment = fragment;
            }

            /// <summary>
            /// Only the listing id and watched flag are used; a non-positive id is dropped, so a
            /// message without a listing changes nothing.
            /// </summary>
            public override void OnReceive(Context context, Intent intent)
            {
                switch (intent.Action)
                {
                    case "com.obvato.android.startupbox.actions.SOME_ACTION":
                        intent.GetIncomingMessagingData(out long iListingId, out bool iWatched, out bool iNoWatchListMessage);
                        if (iListingId > 0)
                        {
                            fragment.UpdateWatchedStatus(iListingId, iWatched);
                        }

                        break;
                }
            }
        }
        #endregion

        #endregion

        #region Buttons
        private void btnFilter_Click(object sender, System.EventArgs e)
        {
            ShowFiltersFragment();
        }

        private void btnSort_Click(object sender, EventArgs e)
        {
            ShowSortFragment();
        }

        private void btnReset_Click(object sender, EventArgs e)
        {
            ResetList();
        }

        /// <summary>
        /// Reset is ignored while loading or offline, so a second tap cannot start a parallel
        /// reload and filters are not cleared without a way to fetch the unfiltered list.
        /// </summary>
        private async void ResetList()
        {
            if (ViewModel.IsLoading || !HttpUtility.IsConnected(this))
            {
                return;
            }

            await ResetFiltersAsync();
            RefreshView();
        }
        #endregion

        #region Sort

        /// <summary>
        /// Filters are saved locally first so they survive being offline; the saved search syncs
        /// only when connected, and the data refresh runs either way.
        /// </summary>
        public async void FiltersChanged()
        {
            ViewModel.SavePageFilters();
            if (HttpUtility.IsConnected(this))
            {
                SyncSavedSearch();
            }

            await RefreshDataAsync();
        }

        public void FiltersClosed()
        {
            UpdateSavedSearch();
        }

        private void clearCount()
        {
            adapter.ClearItems();
            adapter.ClearIds();
            adapter.NotifyDataSetChanged();
        }

        /// <summary>
        /// The adapter is emptied and notified before new items are inserted, so the RecyclerView
        /// never pairs old positions with new items; the insert range covers everything from 0 to
        /// the new ItemCount.
        /// </summary>
        private void refreshData()
        {
            adapter.ClearItems();
            adapter.ClearIds();
            adapter.NotifyDataSetChanged();
            adapter.SetItems(this.Context, ViewModel.Listings, null, false, true);
            adapter.NotifyItemRangeInserted(0, adapter.ItemCount);
            UpdateNoRecordsVisibility();
        }

        /// <summary>
        /// The filter badge is hidden when no filters are set, so it never shows "0".
        /// </summary>
        private void UpdateCounts()
        {
            tvCount.Text = string.Format(Resources.GetString(Resource.String.label_listings_count), ViewModel.ListingFlowResult.SearchTotalCount);
            int iFilterCount = ViewModel.PageFilters.Count;
            tvFilterCount.SetVisibleOrGone(iFilterCount > 0);
            tvFilterCount.Text = iFilterCount.ToString().Trim();

        }

        #region Utils

        private void UpdateSavedSearch()
        {
            SavedSearch savedSearch = SavedSearchManager.Find(ViewModel.PageFilters);
            if (IsOnline)
            {
                SavedSearchManager.Update(savedSearch);
            }

            // Screen analytics are sent only when the filters map to a non-empty page identifier.
            if (PagesManager.GetIdentifier(ViewModel.PageFilters).Length > 0)
            {
                var analytics = new ScreenAnalytics();
                analytics.Track(PagesManager.GetIdentifier(ViewModel.PageFilters));
            }
        }

        private void UpdateNoRecordsVisibility()
        {
            SetNoDataFoundVisible(ViewModel.Listings.Count == 0);
        }

        /// <summary>
        /// Does nothing while the view is not bound, so it may be called before OnCreateView or
        /// after the view is destroyed.
        /// </summary>
        private void SetNoDataFoundVisible(bool visible)
        {
            if (vgNoDataFound != null)
            {
                vgNoDataFound.Visibility = visible ? ViewStates.Visible : ViewStates.Gone;
            }
        }

        #endregion
        #endregion
    }
}
