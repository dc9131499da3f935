using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Google.Android.Material.Snackbar;
using Java.Lang;
using MPCrossPlatformHelpers;
using RalmeMex;
using Newtonsoft.Json;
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
        /// Page size used by LoadMoreOrders.
        /// </summary>
        private const int _loadCount = 20;

        public static MyOrdersFragment NewInstance()
        {
            MyOrdersFragment fragment = new MyOrdersFragment();
            return fragment;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View root = inflater.Inflate(Resource.Layout.MyOrdersFragmentLayout, container, false);
            return root;
        }

        public async override void OnTokenAcquired()
        {
            //send mode back to server
            ProgressContainer container = this.FindParentWithType<ProgressContainer>();

            if (ExceptionSafeFragment.IsValid(container))
            {
                container.ShowSpinner(true);

                // Only reloads while the token flag is still set; either way the spinner is hidden
                // afterwards.
                if (GetTokenAcquired())
                {
                    await UpdateViewModel();
                    UpdateAdapter();
                }

                container.ShowSpinner(false);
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

        private Task LoadMoreOrders()
        {
            return LoadMoreOrders(_loadCount);
        }

        private void UpdateAdapter()
        {
            // The empty-state text depends on the server's TotalRecords, not on how many entries
            // are held locally.
            if (Model.TotalRecords == 0)
            {
                _textViewNoOrders.Visibility = ViewStates.Visible;
                _textViewNoOrders.Text = StringHelper.Read(Resource.String.no_orders_placed);
            }
            else
            {
                _textViewNoOrders.Visibility = ViewStates.Gone;
            }

            _ordersAdapter.SetData(Model.Entries);
            _ordersAdapter.NotifyDataSetChanged();
        }

        private void OnOrderItemClick(object sender, System.EventArgs e)
        {
            DoInitialLoad();
        }

    }
}
