/*
 * Shows one page of the seller's listings in a RecyclerView, fetched from the server in batches of
 * loadSize rows. It also offers check boxes for edit mode and bulk relist and delete actions.
 * Model holds the page's state: NewInstance serializes it into Arguments, OnSaveInstanceState
 * saves it, OnViewStateRestored reads it back, and RefreshPage copies its rows and selection into
 * the adapter. LoadData clears the page and fetches the first batch. LoadNextPage appends later
 * batches, starting after the rows already in Model.Listings. Every request uses the newest of a
 * lock-guarded list of cancellation sources, and a local broadcast receiver updates, removes or
 * reloads rows when other parts of the app report changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.LocalBroadcastManager.Content;
using AndroidX.RecyclerView.Widget;
using Autofac;
using RalmeMex;
using mp.Core.ViewModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Polly;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;
using JObject = Newtonsoft.Json.Linq.JObject;
using Context = Android.Content.Context;

namespace mp.Fragments
{
    public partial class MyListingsPageFragment : LoadingFragmentBase
    {
        RecyclerView rv_ListingDetails;
        ListingSection _myListingsPageAdapter;
        View layout_Empty;

        ListingsReceiver _messageReceiver;
        /// <summary>
        /// This is the batch size; a batch that returns fewer rows than this marks the end of the
        /// list.
        /// </summary>
        readonly int loadSize = 10;

        int currentVersion;
        object _lock = new object();
        /// <summary>
        /// The last entry is the live source. The constructor seeds one, so getCancellationToken
        /// never indexes an empty list.
        /// </summary>
        List<System.Threading.CancellationTokenSource> _cancellations;
        private readonly bool trackLocation = true;

        /// <summary>
        /// The lock keeps this read from running in the middle of CancelCurrentLoad. Requests
        /// therefore get either the old, now cancelled token or the fresh one.
        /// </summary>
        System.Threading.CancellationToken getCancellationToken()
        {
            CancellationToken ct;
            lock (_lock)
            {
                ct = _cancellations[_cancellations.Count - 1].Token;
            }
            return ct;
        }

        string query = null;

        private const string viewModelStateKey = "viewmodel";

        /// <summary>
        /// This is the request code for the details activity started from a row click.
        /// </summary>
        public const int REQ_ITEMDETAILS = 1;

        public MyListingsPageFragment()
        {
            _cancellations = new List<CancellationTokenSource>();
            _cancellations.Add(new CancellationTokenSource());
            currentVersion = 0;
        }

        /// <summary>
        /// Cancelling the live source stops every in-flight request that holds its token. The new
        /// source is added straight after, so later loads start with an uncancelled token.
        /// </summary>
        public void CancelCurrentLoad()
        {
            lock (_lock)
            {
                _cancellations[_cancellations.Count - 1].Cancel();
                _cancellations.Add(new CancellationTokenSource());
                EndLoad();
            }
        }

        /// <summary>
        /// The whole model is written as JSON under viewModelStateKey; a null bundle is skipped.
        /// </summary>
        void SerializeViewModel(Bundle outState)
        {
            if (outState != null)
            {
                outState.PutString(viewModelStateKey, JsonConvert.SerializeObject(Model));
            }
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            // The adapter holds the current checks, so they are copied into the model before it is
            // serialized.
            Model.SelectedItems = _myListingsPageAdapter.GetIds();
            SerializeViewModel(outState);
        }

        /// <summary>
        /// Saved state wins over the creation arguments. With saved state, the restored rows are
        /// redrawn at once; without it, the model built by NewInstance is read from Arguments.
        /// </summary>
        public override void OnViewStateRestored(Bundle savedInstanceState)
        {
            base.OnViewStateRestored(savedInstanceState);
            if (savedInstanceState != null)
            {
                ParseViewModel(savedInstanceState);
                RefreshPage();
            }
            else
            {
                ParseViewModel(Arguments);
            }
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.PageInner_MyListings, container, false);
            return view;
        }

        /// <summary>
        /// The receiver lives only while the fragment is attached; OnDetach unregisters it again.
        /// </summary>
        public override void OnAttach(Context context)
        {
            base.OnAttach(context);

            RegisterBroadcastListeners();
        }

        public override void OnDetach()
        {
            base.OnDetach();
            UnregisterBroadcastListeners();
        }

        void RegisterBroadcastListeners()
        {
            _messageReceiver = new ListingsReceiver(this);
            var filter = new IntentFilter(BroadcastIntents.PushNotificationAction);
            filter.AddAction(BroadcastIntents.BillingUpdateAction);
            filter.AddAction(BroadcastIntents.ItemDeletedAction);
            filter.AddAction(BroadcastIntents.CreateListingResultAction);
            // This raw action string must match the one the sender broadcasts; the receiver
            // handles it like a push notification.
            filter.AddAction("PriceChanged");

            LocalBroadcastManager.GetInstance(Context).RegisterReceiver(_messageReceiver, filter);
        }

        void UnregisterBroadcastListeners()
        {
            LocalBroadcastManager.GetInstance(Context).UnregisterReceiver(_messageReceiver);
        }

        /// <summary>
        /// Selection changes are tracked only while checks are shown. The adapter position is
        /// turned into a listing id, and the parent's selected count is updated either way.
        /// </summary>
        void OnSelectionChanged(object sender, RVSelectEventArgs e)
        {
            if (Model.ShowChecks)
            {
                var id = _myListingsPageAdapter.GetItemId(e.Position);
                if (e.Selected)
                {
                    ConversionExtensions.AddIfMissing(Model.SelectedItems, id);
                }
                else
                {
                    Model.SelectedItems.Remove(id);
                }
                SetSelectedCount();
            }
        }

        /// <summary>
        /// The first full load runs once an auth token is available.
        /// </summary>
        public override async void OnTokenAcquired()
        {
            await LoadData(true);
        }

        /// <summary>
        ///     Reload the list of listings from our server and refresh the display
        /// </summary>
        async Task LoadData(bool pullToRefreshDisplay = true)
        {
            var activity = Activity;
            // When offline or logged out the method returns before anything is cleared, although a
            // modal copy of this fragment is still hidden first when logged out.
            if (!IsOnline)
            {
                return;
            }

            if (ActiveFragment.IsShowingAsModal(this))
            {
                ActiveFragment.HideModalFragment(this);
            }

            if (!IsUserLoggedIn)
            {
                return;
            }

            // A pull-to-refresh load also drops the adapter's checked ids. Otherwise the selection
            // survives, and RefreshChecks redraws it after the load.
            Model.ClearItems(pullToRefreshDisplay);
            if (pullToRefreshDisplay)
            {
                _myListingsPageAdapter.ClearIds();
            }

            ShowEmptyView(false);
            // The adapter is emptied and reattached before the spinner shows, so old rows are not
            // visible during the fetch.
            _myListingsPageAdapter.ClearItems();
            rv_ListingDetails.SetAdapter(_myListingsPageAdapter);
            ShowSpinner(true);

            var _rv_loaded = await LoadMore();
            EndLoad();
            if (!IsOnline)
            {
                return;
            }

            ShowSpinner(false);
            // Rows are redrawn only when the first batch came back with HTTP 200.
            if (_rv_loaded)
            {
                RefreshPage();
            }

            if (Model.ShowChecks && !pullToRefreshDisplay)
            {
                RefreshChecks();
            }
        }

        async void LoadNextPage()
        {
            // Nothing is fetched past the end of the list or while logged out. This method is
            // async void because it is started from OnRefresh.
            if (Model.EndOfListReached || !IsUserLoggedIn)
            {
                return;
            }

            await LoadMore();
            EndLoad();
        }

        async Task<bool> LoadMore()
        {
            // Rows are requested from one past the current count. For example, with 20 rows held,
            // the request asks for rows 21 to 30.
            return await LoadMore(Model.Listings.Count + 1, loadSize);
        }

        /// <summary>
        /// Clearing the model and the adapter together keeps the shown count and the saved
        /// selection in agreement.
        /// </summary>
        public void DeselectAll()
        {
            Model.AllSelected = false;
            Model.SelectedItems.Clear();
            _myListingsPageAdapter.ClearIds();
            SetSelectedCount();
        }

        public void GetRecordCounts(out int maxRecords, out int expiredRecords)
        {
            maxRecords = Model.MaxRecords;
            expiredRecords = Model.ExpiredRecords;
        }

        /// <summary>
        /// The null check covers calls made before OnViewCreated has built the adapter. ShowChecks
        /// is reapplied here because the adapter may have been created from an earlier model.
        /// </summary>
        public void RefreshPage()
        {
            if (_myListingsPageAdapter != null)
            {
                _myListingsPageAdapter.SetItems(Context, Model.Listings, Model.SelectedItems, Model.AllSelected, true);
                _myListingsPageAdapter.SetShowChecks(Model.ShowChecks);
                _myListingsPageAdapter.NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// Hiding checks clears the all-selected flag and the adapter's ids but not
        /// Model.SelectedItems. Nothing is redrawn until RefreshPage or RefreshChecks runs.
        /// </summary>
        public void SetShowChecks(bool show)
        {
            Model.ShowChecks = show;
            if (!show)
            {
                Model.AllSelected = false;
                _myListingsPageAdapter.ClearIds();
            }
        }

        public void RefreshChecks()
        {
            if (_myListingsPageAdapter != null)
            {
                _myListingsPageAdapter.SetShowChecks(Model.ShowChecks);
                // Passing a non-null payload lets RecyclerView rebind each row partially rather
                // than fully.
                _myListingsPageAdapter.NotifyItemRangeChanged(0, _myListingsPageAdapter.ItemCount, 1);
                rv_ListingDetails.RequestLayout();
            }
        }

        /// <summary>
        /// This reloads with the modes and filter already in the model.
        /// </summary>
        public Task Reload()
        {
            return Reload(Model.CurrentViewMode, Model.CurrentSortMode, Model.TextFilterUpperCase);
        }

        void ResetList()
        {
            _myListingsPageAdapter.ClearItems();
            _myListingsPageAdapter.ClearIds();
            Model.Listings.Clear();
            Model.SelectedItems.Clear();
            if (Model.ShowChecks)
            {
                SetSelectedCount();
            }

            rv_ListingDetails.SetAdapter(_myListingsPageAdapter);
        }

        /// <summary>
        /// When everything is selected, the count comes from the server totals rather than the
        /// loaded rows. ShowAll uses MaxRecords and any other mode uses ExpiredRecords, so 120
        /// listings with 30 loaded report 120.
        /// </summary>
        void SetSelectedCount()
        {
            var parent = (ParentFragment as MyListingsFragment);

            if (parent != null)
            {
                int selectedCount;
                if (Model.AllSelected)
                {
                    selectedCount = Model.CurrentViewMode == MyListingsViewMode.ShowAll ? Model.MaxRecords : Model.ExpiredRecords;
                }
                else
                {
                    selectedCount = _myListingsPageAdapter.GetIdCount();
                }

                parent.SetEditSelectedCount(selectedCount);
            }
        }

        void SetListingCounts()
        {
            var parent = (ParentFragment as MyListingsFragment);

            if (parent != null)
            {
                parent.SetListingCount(Model.MaxRecords, Model.ExpiredRecords);
            }
        }

        /// <summary>
        /// layout_Empty is null until OnViewCreated, so earlier calls do nothing.
        /// </summary>
        void ShowEmptyView(bool show)
        {
            if (layout_Empty != null)
            {
                layout_Empty.Visibility = show ? ViewStates.Visible : ViewStates.Gone;
            }
        }

        void UpdateEmptyView()
        {
            ShowEmptyView(Model.Listings.Count == 0);
        }


        void ExitEditMode()
        {
            var parent = (ParentFragment as MyListingsFragment);

            if (parent != null)
            {
                parent.EnableEditMode(false);
            }
        }

        /// <summary>
        /// A refresh gesture appends the next batch instead of reloading from the first row.
        /// </summary>
        void OnRefresh(object sender, System.EventArgs e)
        {
            LoadNextPage();
        }

        class ListingsReceiver : BroadcastReceiver
        {
            MyListingsPageFragment _fragment;

            public ListingsReceiver(MyListingsPageFragment fragment)
            {
                _fragment = fragment;
            }

            /// <summary>
            /// A listing id of 0 is the default when the extra is missing, so such broadcasts are
            /// ignored.
            /// </summary>
            public override void OnReceive(Context context, Intent intent)
            {
                switch (intent.Action)
                {
                    case BroadcastIntents.PushNotificationAction:
                    case "PriceChanged":
                        {
                            var listingId = intent.GetLongExtra(BroadcastIntents.ListingIdExtra, 0);
                            if (listingId > 0)
                            {
                                _fragment.UpdateItem(listingId);
                            }
                        }
                        break;
                    // A billing update removes that listing's row and its selection without
                    // contacting the server.
                    case BroadcastIntents.BillingUpdateAction:
                        {
                            var listingId = intent.GetLongExtra(BroadcastIntents.ListingIdExtra, 0);
                            if (listingId > 0)
                            {
                                _fragment.RemoveDeletedItems(new List<long>() { listingId });
                            }
                        }
                        break;
                    case BroadcastIntents.ItemDeletedAction:
                        // Deletion and creation broadcasts reload the whole page; the returned
                        // task is not awaited.
                        _fragment.Reload();
                        break;

                    case BroadcastIntents.CreateListingResultAction:
                        _fragment.Reload();
                        break;
                }
            }
        }

        public MyListingsPageViewModel Model { get; private set; } = new MyListingsPageViewModel();

        /// <summary>
        /// A page of the seller's listings with the screen's view mode, sort and text filter; the
        /// model goes in the arguments, which OnViewStateRestored reads.
        /// </summary>
        public static MyListingsPageFragment NewInstance(long pageId, MyListingsViewModel screen)
        {
            var fragment = new MyListingsPageFragment();
            fragment.Model.PageId = pageId;
            fragment.Model.CurrentViewMode = screen.CurrentViewMode;
            fragment.Model.CurrentSortMode = screen.CurrentSortMode;
            fragment.Model.TextFilterUpperCase = screen.CurrentTextFilter.ToUpper();
            fragment.Arguments = new Bundle();
            fragment.SerializeViewModel(fragment.Arguments);
            return fragment;
        }

        /// <summary>
        /// A null bundle or a missing key leaves the current Model in place.
        /// </summary>
        void ParseViewModel(Bundle b)
        {
            var json = b?.GetString(viewModelStateKey);
            if (json != null)
            {
                Model = JsonConvert.DeserializeObject<MyListingsPageViewModel>(json);
            }
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            rv_ListingDetails = view.FindViewById<RecyclerView>(Resource.Id.my_listings_page_list);
            layout_Empty = view.FindViewById(Resource.Id.my_listings_page_empty);
            // The layout manager must be set before RefreshForEditMode attaches the adapter.
            rv_ListingDetails.SetLayoutManager(new LinearLayoutManager(Context));
            RefreshForEditMode();
        }

        /// <summary>
        /// A fresh adapter binds the rows, with selection boxes while checks are shown.
        /// </summary>
        public void RefreshForEditMode()
        {
            _myListingsPageAdapter = new ListingSection(Context, false, Model.ShowChecks);
            _myListingsPageAdapter.ItemSelect += OnSelectionChanged;
            _myListingsPageAdapter.ItemClick += OnListingClick;
            rv_ListingDetails.SetAdapter(_myListingsPageAdapter);
            // The new adapter starts empty, so it is filled from the model straight away.
            RefreshPage();
        }

        /// <summary>
        /// A row opens the listing's details, which show the row's title and image while they load.
        /// </summary>
        void OnListingClick(object sender, RVClickEventArgs e)
        {
            // A position with no item, such as one that has gone stale, opens nothing.
            if (_myListingsPageAdapter.TryGetItem(e.Position, out ListItemModel item))
            {
                StartActivityForResult(ItemDetailsActivity.NewIntent(Context, item.PKID, true, item.Title, item.Image), REQ_ITEMDETAILS);
            }
        }

        /// <summary>
        /// The all-selected flag lets SetSelectedCount report the server total, including rows not
        /// yet loaded.
        /// </summary>
        public void SelectAll()
        {
            Model.AllSelected = true;
            _myListingsPageAdapter.SelectAllIds();
            SetSelectedCount();
        }

        /// <summary>
        /// The page loads again from its first row with the screen's view mode, sort and filter.
        /// </summary>
        public Task Reload(MyListingsViewMode viewMode, MyListingsSortMode sortMode, string textFilter)
        {
            Model.CurrentViewMode = viewMode;
            Model.CurrentSortMode = sortMode;
            // A null filter becomes an empty string before it is uppercased.
            Model.TextFilterUpperCase = (textFilter ?? "").ToUpper();
            return LoadData(true);
        }

        /// <summary>
        /// One batch of the seller's listings from the given row; the counts go to the screen.
        /// </summary>
        async Task<bool> LoadMore(int first, int size)
        {
            var (code, listings) = await Model.GetListings(AuthorizationProvider.Get(Context), Model.PageId, first, size,
                Model.CurrentViewMode, Model.CurrentSortMode, Model.TextFilterUpperCase, getCancellationToken());
            // On a non-200 result, the end-of-list flag, the counts and the empty view are all
            // left unchanged.
            if (code != System.Net.HttpStatusCode.OK)
            {
                return false;
            }

            // For example, with a size of 10, seven rows end the list. A full ten leaves it open
            // even when nothing remains, and the next call then gets zero rows and sets the flag.
            Model.EndOfListReached = listings.Count < size;
            SetListingCounts();
            UpdateEmptyView();
            return true;
        }

        /// <summary>
        /// A listing changed (a message or a new price): its row is fetched and shown again.
        /// </summary>
        async void UpdateItem(long listingId)
        {
            var (code, item) = await ClientFact.FetchByCode(AuthorizationProvider.Get(Context), 0, RealHostActivity, getCancellationToken()).GetListingItem(listingId);
            // The row is looked up after the await, so it is found in the list as it is then. A
            // missing row or a failed fetch leaves the list unchanged.
            int index = Model.Listings.FindIndex(p => p.PKID == listingId);
            if (code == System.Net.HttpStatusCode.OK && index >= 0)
            {
                Model.Listings[index] = new ListItemModel(item);
                RefreshPage();
            }
        }

        void RemoveDeletedItems(List<long> ids)
        {
            // Both the rows and any selected ids are dropped, so saved state does not keep checks
            // for rows that are gone.
            Model.Listings.RemoveAll(p => ids.Contains(p.PKID));
            Model.SelectedItems.RemoveAll(ids.Contains);
            RefreshPage();
            UpdateEmptyView();
        }

        /// <summary>
        /// After a successful relist, edit mode ends and the page reloads; after a failure nothing
        /// changes.
        /// </summary>
        public async Task RelistAll()
        {
            var (code, _) = await ClientFact.FetchPage(AuthorizationProvider.Get(Context), 0, RealHostActivity, getCancellationToken()).RelistAllListings();
            if (code == System.Net.HttpStatusCode.OK)
            {
                ExitEditMode();
                await Reload();
            }
        }

        public async Task RelistSelected(List<long> ids)
        {
            var (code, _) = await ClientFact.FetchPage(AuthorizationProvider.Get(Context), 0, RealHostActivity, getCancellationToken()).ProcessListingBatchWithAuth(ids);
            if (code == System.Net.HttpStatusCode.OK)
            {
                ExitEditMode();
                await Reload();
            }
        }

        /// <summary>
        /// Only the ids of the rows loaded so far are sent, not the server's full total.
        /// </summary>
        public async Task DeleteAll()
        {
            var ids = Model.Listings.Select(p => p.PKID).ToList();
            var (code, _) = await ClientFact.FetchPage(AuthorizationProvider.Get(Context), 0, RealHostActivity, getCancellationToken()).ProcessListingBatch(ids);
            if (code == System.Net.HttpStatusCode.OK)
            {
                ExitEditMode();
                await Reload();
            }
        }

        /// <summary>
        /// Listings are deleted one request at a time, and only those that return HTTP 200 are
        /// removed locally. Edit mode ends whatever the results.
        /// </summary>
        public async Task DeleteSelected(List<long> ids)
        {
            var client = ClientFact.FetchPage(AuthorizationProvider.Get(Context), 0, RealHostActivity, getCancellationToken());
            var deleted = new List<long>();
            foreach (var id in ids)
            {
                if (await client.DeleteListing(id) == System.Net.HttpStatusCode.OK)
                {
                    deleted.Add(id);
                }
            }

            RemoveDeletedItems(deleted);
            ExitEditMode();
        }
    }
}
