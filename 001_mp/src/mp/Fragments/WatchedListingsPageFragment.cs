/*
 * Shows one page of watched listings in a recycler list. The listings come from the server, or
 * from the device's watch store when the user is not logged in or the server answers unauthorized.
 * Once a token is acquired, SetListings clears the adapter and the view model, shows the parent's
 * spinner and fetches the first page through GetPage. It then stores the view model as JSON in the
 * arguments, so a page made again starts from it. The view model is the shared state: Listings and
 * SelectedItems feed the adapter, ShowChecks drives selection mode, and IsLocal picks the source.
 * A local broadcast receiver, registered from attach to detach, drops listings unwatched elsewhere
 * and reloads when one is watched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.LocalBroadcastManager.Content;
using AndroidX.RecyclerView.Widget;
using RalmeMex;
using mp.Core.ViewModels;
using Newtonsoft.Json;
using AndroidUri = Android.Net.Uri;

namespace mp.Fragments
{
    public partial class WatchedListingsPageFragment : LoadingFragmentBase
    {
        /// <summary>
        /// Rows per fetch: the default rowCount of GetPage and the count LoadNextPage asks for.
        /// </summary>
        const int PAGE_SIZE = 10;
        const bool FILTER_SEARCH = true;

        /// <summary>
        /// One key serves both the saved instance state and the arguments, so OnCreate can read
        /// either bundle the same way.
        /// </summary>
        const string SAVE_VIEWMODEL = "viewmodel";

        /// <summary>
        /// Request code passed with the details activity that OnListingClick starts.
        /// </summary>
        public const int REQ_ITEMDETAILS = 1;

        RecyclerView listItems;
        ListingSection listAdapter;
        View noResults;
        TextView txtNoResults;
        WatchReceiver refreshReceiver;

        #region lifecycle

        /// <summary>
        /// Serializes the whole view model, including listings and selection, as JSON; a null
        /// bundle is skipped, so nothing is written.
        /// </summary>
        void UpdateModel(Bundle outState)
        {
            if (outState == null) return;

            outState.PutString(SAVE_VIEWMODEL, JsonConvert.SerializeObject(viewModel));
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            UpdateModel(outState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.frag_watchedlistings_page, container, false);
        }

        /// <summary>
        /// The receiver lives from attach to detach, so broadcasts reach the page only while it has
        /// a host.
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

        #region receiving signals

        public void RegisterBroadcast()
        {
            // A new receiver is made on each registration; UnregisterBroadcast removes only the
            // one made last.
            refreshReceiver = new WatchReceiver(this);
            var filter = new IntentFilter(Constants.BROADCAST_WATCH);
            LocalBroadcastManager.GetInstance(Context).RegisterReceiver(refreshReceiver, filter);
        }

        public void UnregisterBroadcast()
        {
            LocalBroadcastManager.GetInstance(Context).UnregisterReceiver(refreshReceiver);
        }

        #endregion

        void ListAdapter_OnItemSelect(object sender, RVSelectEventArgs e)
        {
            // Selection events change nothing unless the page is in check mode.
            if (viewModel.ShowChecks)
            {
                // The id comes from the adapter at the event's row position, not from the view
                // model's list.
                var id = listAdapter.GetItemId(e.Position);

                if (e.Selected)
                {
                    // AddIfMissing keeps SelectedItems free of duplicate ids when the same row is
                    // selected more than once.
                    ConversionExtensions.AddIfMissing(viewModel.SelectedItems, id);
                }
                else
                {
                    viewModel.SelectedItems.Remove(id);
                }

                // The count shown to the parent comes from the adapter's ids, not from
                // viewModel.SelectedItems.
                SetEditSelectedCount();
            }
        }

        #endregion

        /// <summary>
        /// async void: the caller does not wait for the load, and both token callbacks run the same
        /// full reload.
        /// </summary>
        public async override void OnTokenAcquired()
        {
            await SetListings();
        }

        public async override void OnTokenAlreadyAcquired()
        {
            await SetListings();
        }

        async Task SetListings()
        {
            // Nothing is cleared or loaded unless the parent's sign-in check passes.
            if (parentFragment.CheckSignedIn(true))
            {
                //refresh from location settings
                viewModel.IsLocal = !IsUserLoggedIn;

                // Adapter ids and rows and the view model lists are all emptied, so the first page
                // starts a fresh list instead of appending to the old one.
                listAdapter.ClearIds();
                listAdapter.ClearItems();

                viewModel.Listings.Clear();
                viewModel.SelectedItems.Clear();

                parentFragment.ShowSpinner(true);

                UpdateNoResults(false, "");

                _ = await GetPage();

                // Checked again after the await; the spinner, cache and IsDirty are settled only
                // if the user is still signed in when the load ends.
                if (parentFragment.CheckSignedIn())
                {
                    parentFragment.ShowSpinner(false);

                    SaveCache();

                    viewModel.IsDirty = false;
                }
            }
        }

        async void ReloadListingsDistance()
        {
            _ = await GetPage();
        }

        /// <summary>
        /// Load next page
        /// </summary>
        async Task<bool> LoadNextPage()
        {
            // Stays true when offline, so an offline call counts as loaded without fetching
            // anything.
            bool loaded = true;

            if (IsOnline)
            {
                //Next page parameters
                var page = listAdapter.ItemCount + 1;
                var rowCount = PAGE_SIZE;

                //get data
                loaded = await GetPage(page, rowCount);

                SetNoResults();
            }

            return loaded;
        }

        async Task<bool> GetPage(int pageNumber = 1, int rowCount = PAGE_SIZE)
        {
            bool success = false;

            if (parentFragment.CheckSignedIn())
            {
                try
                {
                    success = false;

                    try
                    {
                        //fetch results from server and add product object to list
                        if (viewModel.IsLocal == false)
                        {
                            var searchResult = await viewModel.GetListings(AuthorizationProvider.Get(Context), pageNumber, rowCount, RealHostActivity,
                            GetLoadingCT());
                            success = searchResult;
                        }
                    }
                    catch (ApiException e)
                    {
                        // Unauthorized switches the page to local mode for this and later loads,
                        // so control falls through to the watch store below. Other API errors
                        // leave success false. Exceptions of any other type leave the method,
                        // unless they are the Java null pointer caught further down.
                        if (e.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                            //therefore, just bypass, and continue
                        {
                            viewModel.IsLocal = true;
                        }
                        else
                        {
                            success = false;
                        }
                    }

                    if (viewModel.IsLocal)
                    {
                        // Each stored watch becomes a WatchItem; pageNumber - 1 is the skip
                        // offset, so page 1 with rowCount 10 takes watches 0 to 9, and the full
                        // count is passed along.
                        var watchTable = LocalCache.LoadWatches();

                        var localWatch = watchTable.Watches.Select(_ =>
                        new WatchItem(_.WatchType, _.WatchId));

                        var localResults = await viewModel.GetListings(AuthorizationProvider.Get(Context), localWatch.Skip(pageNumber - 1).Take(rowCount), localWatch.Count(), RealHostActivity,
                        GetLoadingCT());

                        // A null result counts as failure; the ids the server no longer has leave the
                        // local watch store.
                        if (localResults is object)
                        {
                            success = true;

                            if (localResults.Count > 0)
                            {
                                // Each returned id becomes an entry whose first value is 1, the
                                // same first value DeleteWatch passes to RemoveWatch.
                                LocalCache.RemoveWatches(localResults.Select(_ => new LocalCache.WatchEntry(1, _)).ToList());
                            }
                        }
                        else
                        {
                            success = false;
                        }
                    }

                    if (success)
                    {
                        // The adapter gets the full Listings with the current selection; with 10
                        // rows shown and 10 new, Listings.Count is 20 and rows 10 to 19 are
                        // announced.
                        listAdapter.SetItems(Context, 
                            viewModel.Listings,
                viewModel.SelectedItems,
                false, FILTER_SEARCH);
                        // Announces the page's new listings, which follow those already shown.
                        listAdapter.NotifyItemRangeInserted(
                            viewModel.Listings.Count - viewModel.NewListings.Count, viewModel.NewListings.Count);
                        listItems.Invalidate();
                    }
                }
                catch (Java.Lang.NullPointerException)
                {
                    //fragment terminated
                }
            }

            return success;
        }

        /// <summary>
        /// Rebinds every row from the view model and redraws all of them, then updates the
        /// no-results panel; InitList and OnWatchChanged depend on it.
        /// </summary>
        public void RefreshPage()
        {
            listAdapter.SetItems(Context,
                    viewModel.Listings, 
                viewModel.SelectedItems,
                false, FILTER_SEARCH);
            listAdapter.NotifyDataSetChanged();

            SetNoResults();
        }

        /// <summary>
        /// Hiding checks drops the selection from both the view model and the adapter; the boxes
        /// only redraw once RefreshChecks runs.
        /// </summary>
        public void SetShowChecks(bool show)
        {
            viewModel.ShowChecks = show;

            if (!show)
            {
                viewModel.SelectedItems.Clear();
                listAdapter.ClearIds();
            }
        }


        public void RefreshChecks()
        {
            listAdapter.SetShowChecks(viewModel.ShowChecks);
            // Every row is reported changed, so each redraws with or without its box.
            listAdapter.NotifyItemRangeChanged(0, listAdapter.ItemCount, 1);
        }

        /// <summary>
        /// Deletes each selected watch, then reloads the first page; IsDirty stays true until the
        /// reload completes while still signed in.
        /// </summary>
        public async Task<bool> UnwatchSelected()
        {
            if (parentFragment.CheckSignedIn(true))
            {
                // The selection is taken before the lists are cleared below.
                var checkedIds = viewModel.SelectedItems.ToList();

                listAdapter.ClearIds();

                listAdapter.ClearItems();

                viewModel.Listings.Clear();
                viewModel.SelectedItems.Clear();

                parentFragment.ShowSpinner(true);

                UpdateNoResults(false, "");

                // Watches are deleted one at a time in selection order; an exception from one
                // deletion stops the rest and the reload.
                foreach (var checkedId in checkedIds)
                {
                    await DeleteWatch(checkedId);
                }

                viewModel.IsDirty = true;

                _ = await GetPage();

                if (parentFragment.CheckSignedIn())
                {
                    parentFragment.ShowSpinner(false);
                    SaveCache();
                    viewModel.IsDirty = false;
                }
            }
            return true;
        }

        void SetEditSelectedCount()
        {
            // The count reaches the parent only when it is a WatchedListingsFragment; otherwise
            // nothing happens.
            var parent = (ParentFragment as WatchedListingsFragment);
            if (parent != null)
            {
                parent.SetEditSelectedCount(listAdapter.GetIdCount());
            }
        }

        #region scrollable view

        public int GetScrollPosition()
        {
            // -1 also comes back when no row is fully visible, since
            // FindFirstCompletelyVisibleItemPosition returns RecyclerView.NO_POSITION;
            // SetScrollPosition ignores it.
            int firstItemIndex = -1;

            if (listItems != null)
            {
                var layoutManager = listItems.GetLayoutManager() as LinearLayoutManager;
                if (layoutManager != null)
                {
                    firstItemIndex = layoutManager.FindFirstCompletelyVisibleItemPosition();
                }
            }

            return firstItemIndex;
        }

        public void SetScrollPosition(int pos)
        {
            if (pos > -1 && listItems != null)
            {
                listItems.ScrollToPosition(pos);
            }
        }

        #endregion

        #region no product

        void SetNoResults()
        {
            // Does nothing before the view is created; the empty message differs between local and
            // server pages.
            if (noResults != null)
            {
                if (viewModel.Listings.Count == 0)
                {
                    UpdateNoResults(true, viewModel.IsLocal ? Constants.MSG_NO_WATCHED_VIEW : Constants.MSG_NO_WATCHED);
                }
                else
                {
                    UpdateNoResults(false, "");
                }
            }
        }

        void UpdateNoResults(bool show, string msg)
        {
            if (show)
            {
                txtNoResults.Text = msg;
                noResults.Visibility = ViewStates.Visible;
            }
            else
            {
                noResults.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Fetches the first page again through GetPage without clearing the current lists first.
        /// </summary>
        private void AdView_Click(object sender, EventArgs e)
        {
            ReloadListingsDistance();
        }

        #endregion

        class WatchReceiver : BroadcastReceiver
        {
            /// <summary>
            /// The receiver holds the page it reports to and calls its private OnWatchChanged.
            /// </summary>
            WatchedListingsPageFragment fragment;

            public WatchReceiver(WatchedListingsPageFragment fragment)
            {
                this.fragment = fragment;
            }

            public override void OnReceive(Context context, Intent intent)
            {
                long listingId = 0;
                bool watched = false, ignore = false;

                if (intent.Action == Constants.BROADCAST_WATCH)
                {
                    BroadcastIntents.ReadIdFlagsExtras(intent, out listingId, out watched, out ignore);

                    // Broadcasts with a non-positive id or the ignore flag set change nothing.
                    if (listingId > 0 && !ignore)
                    {
                        fragment.OnWatchChanged(listingId, watched);
                    }
                }
            }
        }

        /// <summary>
        /// OnCreate replaces this default with the saved JSON when there is any, so PageId survives
        /// only through that JSON or NewInstance.
        /// </summary>
        internal WatchedListingsPageViewModel viewModel = new WatchedListingsPageViewModel();

        /// <summary>
        /// Null when the parent is not a WatchedListingsFragment; the calls made through it then
        /// throw.
        /// </summary>
        WatchedListingsFragment parentFragment => ParentFragment as WatchedListingsFragment;

        public static WatchedListingsPageFragment NewInstance(long pageId)
        {
            var fragment = new WatchedListingsPageFragment();
            fragment.viewModel.PageId = pageId;
            // An empty bundle gives SaveCache a place to write, since UpdateModel skips a null
            // bundle.
            fragment.Arguments = new Bundle();
            return fragment;
        }

        /// <summary>
        /// The page comes back from its saved state, or else from what SaveCache left in the
        /// arguments.
        /// </summary>
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Saved state wins over the arguments; on a first creation neither holds JSON, and the
            // view model from NewInstance stays.
            var json = (savedInstanceState ?? Arguments)?.GetString(SAVE_VIEWMODEL);
            if (json != null)
            {
                viewModel = JsonConvert.DeserializeObject<WatchedListingsPageViewModel>(json);
            }
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            listItems = view.FindViewById<RecyclerView>(Resource.Id.watched_page_list);
            noResults = view.FindViewById(Resource.Id.watched_page_no_results);
            txtNoResults = view.FindViewById<TextView>(Resource.Id.watched_page_no_results_text);
            // The layout manager is set before InitList attaches the adapter; GetScrollPosition
            // expects a LinearLayoutManager.
            listItems.SetLayoutManager(new LinearLayoutManager(Context));

            InitList();
        }

        /// <summary>
        /// A fresh adapter, with selection boxes while checks are shown, bound to the page's rows.
        /// </summary>
        public void InitList()
        {
            // Each call makes a new adapter and attaches both handlers to it; the previous adapter
            // is simply replaced.
            listAdapter = new ListingSection(Context, false, viewModel.ShowChecks);
            listAdapter.ItemSelect += ListAdapter_OnItemSelect;
            listAdapter.ItemClick += OnListingClick;
            listItems.SetAdapter(listAdapter);

            RefreshPage();
        }

        /// <summary>
        /// A row opens the listing's details, which show the row's title and image while they load.
        /// </summary>
        void OnListingClick(object sender, RVClickEventArgs e)
        {
            // TryGetItem guards against a position with no row behind it.
            if (listAdapter.TryGetItem(e.Position, out ListItemModel item))
            {
                StartActivityForResult(ItemDetailsActivity.NewIntent(Context, item.PKID, true, item.Title, item.Image), REQ_ITEMDETAILS);
            }
        }

        /// <summary>
        /// The page as loaded is kept in the arguments, so the page made again for this tab starts
        /// from it.
        /// </summary>
        void SaveCache()
        {
            UpdateModel(Arguments);
        }

        /// <summary>
        /// Ends one watch: in the device's watch store for a local page, else on the server.
        /// </summary>
        async Task DeleteWatch(long listingId)
        {
            // The local store is changed directly, with nothing awaited.
            if (viewModel.IsLocal)
            {
                LocalCache.RemoveWatch(1, listingId);
                return;
            }

            // A one-item list, a WatchItem built from 0 and the listing id, goes to
            // UpdateWatchItems on what ClientFact.FetchPage returns.
            await ClientFact.FetchPage(AuthorizationProvider.Get(Context), 0, RealHostActivity, GetLoadingCT())
                .UpdateWatchItems(new List<WatchItem> { new WatchItem(0, listingId) });
        }

        /// <summary>
        /// A listing watched or unwatched elsewhere: an unwatched one leaves the page at once; a
        /// newly watched one comes in with the page loaded again.
        /// </summary>
        async void OnWatchChanged(long listingId, bool watched)
        {
            if (!watched)
            {
                // Every listing with that PKID leaves the page, and its id leaves the selection,
                // with no server call.
                viewModel.Listings.RemoveAll(p => p.PKID == listingId);
                viewModel.SelectedItems.Remove(listingId);
                RefreshPage();
                return;
            }

            // A newly watched listing triggers the full reload, including its sign-in check and
            // the clearing of any selection.
            await SetListings();
        }
    }
}
