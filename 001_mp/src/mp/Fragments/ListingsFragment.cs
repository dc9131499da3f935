using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Content;
using Android.App;
using System;
using System.Threading.Tasks;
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
using mp.Activities;
using Microsoft.Extensions.DependencyInjection;
using mp.Core.Models;
using AndroidX.Core.View;
using AndroidX.DrawerLayout.Widget;
using mp.Core.ViewModels;
using Context = Android.Content.Context;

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
            outState.PutBoolean(ARG_FROMSEARCHQUERY, ViewModel.FromSearchQuery);
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
                                           Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_listings_list, container, false);
            MobileAds.Initialize(Context);
            return view;
        }

#if WINDOW_FOCUS
        // Nothing calls it (a fragment gets no window focus), and SearchesManager exists nowhere.
        #region Window Focus
        public void OnWindowFocusChanged(bool focusHasChanged)
        {
            if (ViewModel.FromOtherSearchQuery && ConnectivityChecker.HasFilters(ViewModel.PageFilters))
            {
                SearchesManager.ClearSearchIdentifiers();
                ShowTutorial(btnFilter);
            }
        }

        private void ShowTutorial(View view)
        {
        }
        #endregion
#endif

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
            var intentFilter = new IntentFilter(Constants.BROADCAST_WATCH);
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
                    case Constants.BROADCAST_WATCH:
                        BroadcastIntents.ReadIdFlagsExtras(intent, out long iListingId, out bool iWatched, out bool iNoWatchListMessage);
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
            if (ViewModel.IsLoading || !IsOnline)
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
            if (IsOnline)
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
            tvCount.Text = string.Format(Resources.GetString(Resource.String.label_listings_count), MPApplication.Sections.Section<AppSectionListings>().ListingPage.MaxRecords);
            int iFilterCount = ViewModel.PageFilters.FilterCount();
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

        #region View and data
        public ListingsViewModel ViewModel { get; } = new ListingsViewModel();

        /// <summary>
        /// A results screen for the given filters; fromSearchQuery marks a search typed on the
        /// search screen.
        /// </summary>
        public static ListingsFragment NewInstance(PageFilters filters, bool fromSearchQuery)
        {
            var args = new Bundle();
            args.PutString(ARG_PAGEFILTERS, JsonConvert.SerializeObject(filters));
            args.PutBoolean(ARG_FROMSEARCHQUERY, fromSearchQuery);
            return new ListingsFragment { Arguments = args };
        }

        /// <summary>
        /// The filters, saved-search id and from-search flag come back from the saved state, or
        /// else from the arguments.
        /// </summary>
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            var state = savedInstanceState ?? Arguments;
            string filters = state?.GetString(ARG_PAGEFILTERS);
            if (filters != null)
            {
                ViewModel.PageFilters = JsonConvert.DeserializeObject<PageFilters>(filters);
            }
            ViewModel.SavedSearchId = state?.GetInt(ARG_SAVEDSEARCHID) ?? 0;
            ViewModel.FromSearchQuery = state?.GetBoolean(ARG_FROMSEARCHQUERY) ?? false;
            ViewModel.SavePageFilters();
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            btnFilter = view.FindViewById<Button>(Resource.Id.listings_filter_button);
            btnSort = view.FindViewById<Button>(Resource.Id.listings_sort_button);
            btnReset = view.FindViewById<Button>(Resource.Id.resetButton);
            vgTabs = view.FindViewById(Resource.Id.listings_tabs);
            recyclerView = view.FindViewById<RecyclerView>(Resource.Id.listings_list);
            tvCount = view.FindViewById<TextView>(Resource.Id.listings_count);
            tvFilterCount = view.FindViewById<TextView>(Resource.Id.listings_filter_count);
            vgNoDataFound = view.FindViewById(Resource.Id.listings_no_data);
            btnFilter.Click += btnFilter_Click;
            btnSort.Click += btnSort_Click;
            btnReset.Click += btnReset_Click;
            adapter = new ListingSection(Context, true, false);
            adapter.ItemClick += OnListingClick;
            recyclerView.SetLayoutManager(new LinearLayoutManager(Context));
            recyclerView.SetAdapter(adapter);
            recyclerView.AddOnScrollListener(new EndOfListListener(this));
        }

        private void ShowLoading()
        {
            SetNoDataFoundVisible(false);
            ShowSpinner(true);
        }

        /// <summary>
        /// Loads the results, then tells a saved search the newest result it has seen.
        /// </summary>
        private async Task UpdateSearchIdIfNecessaryAsync()
        {
            await RefreshDataAsync();
            if (ViewModel.SavedSearchId > 0 && IsOnline)
            {
                SyncSavedSearch();
            }
        }

        private void RefreshList()
        {
            adapter.NotifyDataSetChanged();
        }

        /// <summary>
        /// A row opens the listing's details, which show the row's title and image while they load.
        /// </summary>
        private void OnListingClick(object sender, RVClickEventArgs e)
        {
            if (adapter.TryGetItem(e.Position, out ListItemModel item))
            {
                StartActivity(ItemDetailsActivity.NewIntent(Context, item.PKID, true, item.Title, item.Image));
            }
        }

        private void UpdateWatchedStatus(long listingId, bool watched)
        {
            ViewModel.WatchList.Remove(listingId);
            if (watched)
            {
                ViewModel.WatchList.Add(listingId);
            }
            ViewModel.Listings.FindAll(l => l.PKID == listingId).ForEach(l => l.IsWatched = watched);
            if (adapter != null)
            {
                RefreshList();
            }
        }

        /// <summary>
        /// The filter and sort flyouts live in the host's filter drawer: these put the flyout there
        /// and open it. The host keeps this list's filters for the filters flyout to edit.
        /// </summary>
        private void ShowFiltersFragment()
        {
            ((MainActivity)Activity).Filters = ViewModel.PageFilters;
            Activity.SupportFragmentManager.AddOrReplaceFragment(Resource.Id.filter_drawer, new ListingFiltersContainerFragment(), TAG_FILTERFLYOUT);
            Activity.FindViewById<DrawerLayout>(Resource.Id.drawer_layout)?.OpenDrawer(GravityCompat.End);
        }

        private void ShowSortFragment()
        {
            Activity.SupportFragmentManager.AddOrReplaceFragment(Resource.Id.filter_drawer, ListingSortContainerFragment.NewInstance((long)MPApplication.Sections.Section<AppSectionListings>().ListingPage.SortBy), TAG_SORTFLYOUT);
            Activity.FindViewById<DrawerLayout>(Resource.Id.drawer_layout)?.OpenDrawer(GravityCompat.End);
        }

        private async Task ResetFiltersAsync()
        {
            ViewModel.PageFilters.ClearAllButQuery();
            ViewModel.SavePageFilters();
            await RefreshDataAsync();
        }

        private void RefreshView()
        {
            UpdateCounts();
            UpdateNoRecordsVisibility();
        }

        private async void SyncSavedSearch()
        {
            await ClientFact.FetchByTitle("", 0, RealHostActivity).UpdateSavedSearch(ViewModel.SavedSearchId, ViewModel.LastResultId);
        }

        /// <summary>
        /// Loads the first batch for the current filters and sort and shows it with its counts.
        /// </summary>
        private async Task RefreshDataAsync()
        {
            ViewModel.IsLoading = true;
            try
            {
                ViewModel.Reset();
                await ViewModel.GetListings(ClientFact.FetchPage("", 0, RealHostActivity));
                refreshData();
                UpdateCounts();
            }
            finally
            {
                ViewModel.IsLoading = false;
                ShowSpinner(false);
            }
        }

        public async void SortChanged(long lSortValue)
        {
            MPApplication.Sections.Section<AppSectionListings>().ListingPage.SortBy = (PageParams.SortMode)lSortValue;
            await RefreshDataAsync();
        }

        /// <summary>
        /// The next batch, once the end of the list shows; none while a batch loads, after the
        /// last one, or offline.
        /// </summary>
        async void OnEndOfListReached()
        {
            if (ViewModel.IsLoading || ViewModel.EndOfListReached || !IsOnline)
            {
                return;
            }

            ViewModel.IsLoading = true;
            try
            {
                await ViewModel.GetListings(ClientFact.FetchPage("", 0, RealHostActivity));
                refreshData();
                UpdateCounts();
            }
            finally
            {
                ViewModel.IsLoading = false;
            }
        }

        /// <summary>
        /// A scroll that shows the last row asks for the next batch.
        /// </summary>
        class EndOfListListener : RecyclerView.OnScrollListener
        {
            readonly ListingsFragment fragment;

            public EndOfListListener(ListingsFragment fragment)
            {
                this.fragment = fragment;
            }

            public override void OnScrolled(RecyclerView recyclerView, int dx, int dy)
            {
                var layout = (LinearLayoutManager)recyclerView.GetLayoutManager();
                if (layout.FindLastVisibleItemPosition() == recyclerView.GetAdapter().ItemCount - 1)
                    fragment.OnEndOfListReached();
            }
        }
        #endregion
    }
}
