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
using Com.Google.Android.Material.Snackbar;
using Mobile.AccountCreationFlow;
using MP;
using RalmeMex;
using MPDataServices;
using Newtonsoft.Json;
using mp.Clients;
using Newtonsoft.Json.Linq;
using Polly;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;
using JObject = Newtonsoft.Json.Linq.JObject;

namespace mp.Fragments
{
    public partial class MyListingsPageFragment : LoadingFragmentBase
    {
        /// <summary>
        /// Adapter is rebound after each clear so the RecyclerView discards cached holders and
        /// starts from the first position.
        /// </summary>
        RecyclerView rv_ListingDetails;
        ListingSection _myListingsPageAdapter;
        View layout_Empty;

        ListingsReceiver _messageReceiver;
        /// <summary>
        /// Page size for each server request; also the step between the start offsets of
        /// consecutive pages.
        /// </summary>
        readonly int loadSize = 10;

        /// <summary>
        /// Starts at zero in the constructor.
        /// </summary>
        int currentVersion;
        object _lock = new object();
        /// <summary>
        /// The last entry is always the live source; cancelling a load appends a fresh one, so
        /// older tokens stay cancelled and never come back to life.
        /// </summary>
        List<System.Threading.CancellationTokenSource> _cancellations;
        private readonly bool trackLocation = true;

        /// <summary>
        /// Reads under the lock so a concurrent CancelCurrentLoad cannot swap the last entry
        /// mid-read; the list is never empty because the constructor seeds one source.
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

        public const int REQ_ITEMDETAILS = 1;

        public MyListingsPageFragment()
        {
            _cancellations = new List<CancellationTokenSource>();
            _cancellations.Add(new CancellationTokenSource());
            currentVersion = 0;
        }

        /// <summary>
        /// Cancels whatever load holds the current token, then appends a new source so the next
        /// load gets an uncancelled token.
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

        void SerializeViewModel(Bundle outState)
        {
            if (outState != null)
            {
                outState.PutString(viewModelStateKey, JsonConvert.SerializeObject(Model));
            }
        }

        /// <summary>
        /// Selection is copied from the adapter into the model before serializing, so the saved
        /// JSON carries the checked ids.
        /// </summary>
        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            Model.SelectedItems = _myListingsPageAdapter.GetIds();
            SerializeViewModel(outState);
        }

        /// <summary>
        /// A saved bundle wins over fragment arguments; only the restored path repaints, since a
        /// fresh start waits for the token and LoadData.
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
        /// Receiver lives from attach to detach, so broadcasts can arrive while the view is not yet
        /// created or already destroyed.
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
            var filter = new IntentFilter(MyConstants.NewMessageIntentFilterAction);
            filter.AddAction(MyConstants.PaymentReceivedFilterAction);
            filter.AddAction(MyConstants.ListingActionDeleteFilterAction);
            filter.AddAction(MyConstants.ListingActionRelistFilterAction);
            filter.AddAction("PriceChanged");

            LocalBroadcastManager.GetInstance(Context).RegisterReceiver(_messageReceiver, filter);
        }

        void UnregisterBroadcastListeners()
        {
            LocalBroadcastManager.GetInstance(Context).UnregisterReceiver(_messageReceiver);
        }

        /// <summary>
        /// Selection changes are ignored unless checkboxes are shown; adding goes through
        /// AddIfMissing so repeated taps never duplicate an id.
        /// </summary>
        void OnSelectionChanged(object sender, RVSelectEventArgs e)
        {
            if (Model.ShowChecks)
            {
                var id = _myListingsPageAdapter.GetItemId(e.Position);
                if (e.IsSelected)
                {
                    ConversionExtensions.AddIfMissing(Model.SelectedIds, id);
                }
                else
                {
                    Model.SelectedIds.Remove(id);
                }
                SetSelectedCount();
            }
        }

        /// <summary>
        /// async void because it overrides a base callback; an exception thrown in LoadData is not
        /// returned to the caller.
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
            if (!InternetCheck.IsConnected(activity))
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

            // A pull-to-refresh also clears adapter selection; a plain reload keeps the ids and
            // re-applies checks at the end.
            Model.ClearItems(pullToRefreshDisplay);
            if (pullToRefreshDisplay)
            {
                _myListingsPageAdapter.ClearIds();
            }

            ShowEmptyView(false);
            _myListingsPageAdapter.ClearItems();
            rv_ListingDetails.SetAdapter(_myListingsPageAdapter);
            SetLoading(true);

            // EndLoad runs before the second connectivity check, so a dropped connection still
            // ends the load but skips hiding the spinner and repainting.
            var _rv_loaded = await LoadMore();
            EndLoad();
            if (!InternetCheck.IsConnected(activity))
            {
                return;
            }

            SetLoading(false);
            if (_rv_loaded)
            {
                RefreshPage();
            }

            if (Model.ShowChecks && !pullToRefreshDisplay)
            {
                RefreshChecks();
            }
        }

        /// <summary>
        /// Nothing is requested once every item is loaded or the user is signed out.
        /// </summary>
        async void LoadNextPage()
        {
            if (Model.AllLoaded || !IsUserLoggedIn)
            {
                return;
            }

            await LoadMore();
            EndLoad();
        }

        /// <summary>
        /// Start index is one-based: with 20 items loaded the next request asks for 10 starting at
        /// 21.
        /// </summary>
        async Task<bool> LoadMore()
        {
            return await LoadMore(Model.Items.Count + 1, loadSize);
        }

        public void DeselectAll()
        {
            Model.AllSelected = false;
            Model.SelectedIds.Clear();
            _myListingsPageAdapter.ClearIds();
            SetSelectedCount();
        }

        public void GetRecordCounts(out int maxRecords, out int expiredRecords)
        {
            maxRecords = Model.MyListingsCount;
            expiredRecords = Model.MyExpiredListingsCount;
        }

        public void RefreshPage()
        {
            if (_myListingsPageAdapter != null)
            {
                _myListingsPageAdapter.SetItems(Context, Model.Items, Model.SelectedIds, Model.ShowChecks, true);
                _myListingsPageAdapter.SetHasMore(Model.ShowChecks);
                _myListingsPageAdapter.NotifyDataSetChanged();
            }
        }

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
                _myListingsPageAdapter.SetHasMore(Model.ShowChecks);
                // Payload 1 lets the adapter rebind only the check state rather than redrawing
                // whole rows.
                _myListingsPageAdapter.NotifyItemRangeChanged(0, _myListingsPageAdapter.ItemCount, 1);
                rv_ListingDetails.RequestLayout();
            }
        }

        public Task Reload()
        {
            return Reload(Model.CurrentViewMode, Model.CurrentSortMode, Model.QueryString);
        }

        void ResetList()
        {
            _myListingsPageAdapter.ClearItems();
            _myListingsPageAdapter.ClearIds();
            Model.Items.Clear();
            Model.SelectedIds.Clear();
            if (Model.ShowChecks)
            {
                SetSelectedCount();
            }

            rv_ListingDetails.SetAdapter(_myListingsPageAdapter);
        }

        /// <summary>
        /// With select-all on, the count is the server total for the current mode rather than the
        /// loaded rows, e.g. 57 active listings even if only 10 are on screen.
        /// </summary>
        void SetSelectedCount()
        {
            var parent = (ParentFragment as MyListingsFragment);

            if (parent != null)
            {
                int selectedCount;
                if (Model.AllSelected)
                {
                    selectedCount = Model.CurrentViewMode == MyListingsViewMode.Active ? Model.MyListingsCount : Model.MyExpiredListingsCount;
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
                parent.SetListingCount(Model.MyListingsCount, Model.MyExpiredListingsCount);
            }
        }

        void ShowEmptyView(bool show)
        {
            if (layout_Empty != null)
            {
                layout_Empty.Visibility = show ? ViewStates.Visible : ViewStates.Gone;
            }
        }

        void UpdateEmptyView()
        {
            ShowEmptyView(Model.Items.Count == 0);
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
        /// Pull gesture appends the next page instead of reloading from the start.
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

            public override void OnReceive(Context context, Intent intent)
            {
                switch (intent.Action)
                {
                    // Id 0 (extra missing) or negative is ignored for all id-based actions.
                    case MyConstants.NewMessageIntentFilterAction:
                    case "PriceChanged":
                        {
                            var listingId = intent.GetLongExtra(BroadcastIntents.ListingIdExtra, 0);
                            if (listingId > 0)
                            {
                                _fragment.UpdateItem(listingId);
                            }
                        }
                        break;
                    // A paid listing leaves this list, so it is removed locally without a server
                    // round trip.
                    case MyConstants.PaymentReceivedFilterAction:
                        {
                            var listingId = intent.GetLongExtra(BroadcastIntents.ListingIdExtra, 0);
                            if (listingId > 0)
                            {
                                var tmp = new List<long>() { listingId };
                                _fragment.RemoveDeletedItems(tmp);
                            }
                        }
                        break;
                    // Delete and relist change counts and ordering, so the whole list is reloaded;
                    // the returned task is not awaited.
                    case MyConstants.ListingActionDeleteFilterAction:
                        _fragment.Reload();
                        break;

                    case MyConstants.ListingActionRelistFilterAction:
                        _fragment.Reload();
                        break;
                }
            }
        }
    }
}
