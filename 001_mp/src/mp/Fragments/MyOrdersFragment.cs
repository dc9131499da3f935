/*
 * Lists the purchase orders returned by the server in a RecyclerView. The first time the base
 * class reports the token, it shows the host's spinner, clears Model's entries, fetches the first
 * page of orders, and hands them to OrdersAdapter; a no-orders text appears when the server's
 * total is zero. Tapping any order runs the same clear-and-reload cycle. Model is written to the
 * saved-state bundle as JSON.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Java.Lang;
using RalmeMex;
using Newtonsoft.Json;
using mp.Activities;
using mp.Core.ViewModels;
using System;
using System.Threading.Tasks;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace mp.Fragments
{
    public partial class MyOrdersFragment : LoadingFragmentBase
    {
        //persist the view model on config change
        private const string TAG_MODEL = "model";

        private TextView _textViewNoOrders;
        private OrdersAdapter _ordersAdapter;
        private RecyclerView _orderList;

        /// <summary>
        /// Page size: each fetch asks for 20 orders.
        /// </summary>
        private const int _loadCount = 20;

        public static MyOrdersFragment NewInstance()
        {
            return new MyOrdersFragment();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View root = inflater.Inflate(Resource.Layout.MyOrdersFragmentLayout, container, false);
            return root;
        }

        /// <summary>
        /// Reached through DoAcquiredTokenOnce on resume, the first time the token is marked
        /// acquired. Nothing happens when the host isn't usable; otherwise the spinner is hidden
        /// again after the load, whether or not anything was fetched.
        /// </summary>
        public async override void OnTokenAcquired()
        {
            //send mode back to server
            BaseActivity activity = GetBaseActivity();

            if (activity.IsSafe())
            {
                activity.ShowSpinner(true);

                if (GetTokenAcquired())
                {
                    await UpdateViewModel();
                    UpdateAdapter();
                }

                activity.ShowSpinner(false);
            }
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            SaveInstanceState(outState);
        }

        private void SaveInstanceState(Bundle outState)
        {
            if (outState != null)
            {
                outState.PutString(TAG_MODEL, JsonConvert.SerializeObject(Model));
            }
        }

        /// <summary>
        /// Fetches the next page using the fixed page size.
        /// </summary>
        private Task LoadMoreOrders()
        {
            return LoadMoreOrders(_loadCount);
        }

        /// <summary>
        /// Shows the no-orders text when the server reported zero records and hides it otherwise;
        /// the adapter then copies Entries and is told to redraw all rows.
        /// </summary>
        private void UpdateAdapter()
        {
            if (Model.TotalRecords == 0)
            {
                _textViewNoOrders.Visibility = ViewStates.Visible;
                _textViewNoOrders.Text = GetString(Resource.String.no_orders_placed);
            }
            else
            {
                _textViewNoOrders.Visibility = ViewStates.Gone;
            }

            _ordersAdapter.SetData(Model.Entries);
            _ordersAdapter.NotifyDataSetChanged();
        }

        /// <summary>
        /// Any order tap reloads the list from the first page; the tapped position is not used.
        /// </summary>
        private void OnOrderItemClick(object sender, System.EventArgs e)
        {
            DoInitialLoad();
        }

        private MyOrdersViewModel Model = new MyOrdersViewModel();

        /// <summary>
        /// A new adapter is created for each view and stays empty until UpdateAdapter gives it
        /// entries.
        /// </summary>
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            _textViewNoOrders = view.FindViewById<TextView>(Resource.Id.textViewNoOrders);
            _orderList = view.FindViewById<RecyclerView>(Resource.Id.orderList);

            _ordersAdapter = new OrdersAdapter();
            _ordersAdapter.ItemClick += OnOrderItemClick;
            _orderList.SetLayoutManager(new LinearLayoutManager(Activity));
            _orderList.SetAdapter(_ordersAdapter);
        }

        /// <summary>
        /// Loads the first page of orders afresh.
        /// </summary>
        private Task UpdateViewModel()
        {
            // Clearing first makes LoadMoreOrders compute page 0.
            Model.Entries.Clear();
            return LoadMoreOrders();
        }

        /// <summary>
        /// Appends the next page of count orders and takes the server's total.
        /// </summary>
        private async Task LoadMoreOrders(int count)
        {
            var client = ClientFact.FetchByCode(AuthorizationProvider.Get(Activity), 0, RealHostActivity, ClientSettings.Get(Activity));
            // The page index is the number of entries already held divided by count, using integer
            // division: 0 entries gives page 0, 20 gives page 1, and 25 also gives page 1.
            var result = await client.GetOrders(Model.Entries.Count / count, count, OrderType.Purchases);
            // A non-OK status or a null body leaves Model unchanged, so the list keeps what it
            // had, which is empty right after a clear.
            if (result.Item1 == System.Net.HttpStatusCode.OK && result.Item2 != null)
            {
                Model.TotalRecords = result.Item2.TotalRecords;
                Model.Entries.AddRange(result.Item2.Orders);
            }
        }

        /// <summary>
        /// The same load as the token path, without the token check; it is skipped when the host
        /// activity isn't usable.
        /// </summary>
        private async void DoInitialLoad()
        {
            BaseActivity activity = GetBaseActivity();
            if (activity.IsSafe())
            {
                activity.ShowSpinner(true);
                await UpdateViewModel();
                UpdateAdapter();
                activity.ShowSpinner(false);
            }
        }

    }
}
