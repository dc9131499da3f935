using System;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using System.Net.Http;
using Android.Content;
using System.Net;
using Android.Net;
using RalmeMex;
using Newtonsoft.Json;
using System.Threading.Tasks;

namespace mp.Fragments
{
    public partial class ListingFiltersFragment : BaseFragment
    {
        TextView Category;
        TextView ProductSearchType;
        TextView OtherServiceSearchType;
        TextView ServiceSearchType;

        public const string FILTER_CATEGORY = "category";
        public const string FILTER_BUYNOWONLY = "buynowonly";
        public const string FILTER_CONDITION = "condition";
        public const string FILTER_VEHICLEMAKE = "vehiclemake";
        public const string FILTER_VEHICLEMODEL = "vehiclemodel";
        public const string FILTER_PROPERTYTYPE = "propertytype";
        public const string FILTER_REGION = "region";
        public const string FILTER_LOCALITY = "locality";
        public const string FILTER_FUEL = "fuel";
        public const string FILTER_TRANSMISSION = "transmission";
        public const string FILTER_DOORS = "doors";
        public const string FILTER_MINPRICE = "minprice";
        public const string FILTER_MAXPRICE = "maxprice";
        public const string FILTER_PRICERANGE = "pricerange";
        public const string FILTER_USERNAME = "username";

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.fragment_listingfilters, container, false);

            return view;
        }
        private void RefreshFilter()
        {
            // Price controls are shown only for product searches. Category-specific links, such as
            // vehicle, property, condition and bedrooms, are shown only once a category is chosen.
            bool isProductSearch = FiltersUtils.IsNotFServiceSearch(filters);
            bool isCategorySelected = FiltersUtils.IsCategorySelected(filters);

            ViewStates pricevisibility = isProductSearch ? ViewStates.Visible : ViewStates.Gone;
            ViewStates hyperlinkvisibility = isCategorySelected ? ViewStates.Visible : ViewStates.Gone;
            // Categories priced by range show a single range control instead of separate minimum
            // and maximum fields.
            PriceFor selectedCategory = ServiceLocator.Formatter.GetPriceForCatId(filters.Category, filters.CountryID);

            if ((int)selectedCategory == (int)PriceFor.PriceRange)
            {
                PriceRange.Visibility = ViewStates.Visible;
                PriceFrom.Visibility = ViewStates.Gone;
                PriceTo.Visibility = ViewStates.Gone;
            }
            else {
                PriceRange.Visibility = ViewStates.Gone;
                PriceFrom.Visibility = ViewStates.Visible;
                PriceTo.Visibility = ViewStates.Visible;
            }
            FilterCondition.Visibility = hyperlinkvisibility;
            VehicleMake.Visibility = hyperlinkvisibility;
            VehicleModel.Visibility = hyperlinkvisibility;
            PropertyType.Visibility = hyperlinkvisibility;
            Bedrooms.Visibility = hyperlinkvisibility;

            BuyNowOnly.Visibility = pricevisibility;
            PriceBetween.Visibility = pricevisibility;
            PriceSeparator.Visibility = pricevisibility;
            PriceSeparator2.Visibility = pricevisibility;
            PriceSeparator3.Visibility = pricevisibility;

            // When neither a product search nor a category applies, the filters layout is swapped
            // for the no-filters layout.
            FiltersLayout.Visibility = isProductSearch || isCategorySelected ? ViewStates.Visible : ViewStates.Gone;
            NoFiltersLayout.Visibility = isProductSearch || isCategorySelected ? ViewStates.Gone : ViewStates.Visible;
            ProductSearchType.Visibility = isProductSearch ? ViewStates.Gone : ViewStates.Visible;
            // The button for the search type already chosen is hidden. Category 248 hides the
            // button that selects 248, and 247 does the same for its button.
            OtherServiceSearchType.Visibility = isCategorySelected && FiltersUtils.GetValueInt(filters.Category) == 248 ? ViewStates.Gone : ViewStates.Visible;
            ServiceSearchType.Visibility = isCategorySelected && FiltersUtils.GetValueInt(filters.Category) == 247 ? ViewStates.Gone : ViewStates.Visible;
            Category.Visibility = ViewStates.Visible;
        }

        private void ResetFilterValues()
        {
            RefreshFilter();
        }
        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            // Filters are pulled from the activity before ResetFilterValues, because RefreshFilter
            // reads them.
            GetFiltersFromActivity(null);

            ResetFilterValues();

            LoadTopBannerAd();
        }


        void PriceRange_Click(object sender, EventArgs e)
        {
            ShowPriceRangePage();
        }

        void PriceFrom_Click(object sender, EventArgs e)
        {
            ShowMinPricePage();
        }

        void PriceTo_Click(object sender, EventArgs e)
        {
            ShowMaxPricePage();
        }

        void VehicleMakeFilter_Click(object sender, EventArgs e)
        {
            ShowVehicleMakePage();
        }

        void VehicleModelFilter_Click(object sender, EventArgs e)
        {
            ShowVehicleModelPage();
        }

        void Fuel_Click(object sender, EventArgs e)
        {
            ShowFuelPage();
        }

        void Transmission_Click(object sender, EventArgs e)
        {
            ShowTransmissionPage();
        }

        void Doors_Click(object sender, EventArgs e)
        {
            ShowDoorsPage();
        }

        void PropertyTypeFilter_Click(object sender, EventArgs e)
        {
            ShowPropertyTypePage();
        }

        void Bedrooms_Click(object sender, EventArgs e)
        {
            ShowBedroomsPage();
        }

        void BuyNowOnlyBtn_Click(object sender, EventArgs e)
        {
            ToggleBuyNowOnly();
        }

        void Region_Click(object sender, EventArgs e)
        {
            ShowRegionPage();
        }

        void Locality_Click(object sender, EventArgs e)
        {
            ShowLocalityPage();
        }

        void resetTextClick(object sender, EventArgs e)
        {
            ResetFilter();
        }

        void doneTextClick(object sender, EventArgs e)
        {
            ReturnResult();
        }

        void Username_Click(object sender, EventArgs e)
        {
            EditUsername();
        }

        void Keywords_Click(object sender, EventArgs e)
        {
            EditKeywords();
        }

        void CategoryTypes_Click(object sender, EventArgs e)
        {
            ShowCategoryPage();
        }

        void Condition_Click(object sender, EventArgs e)
        {
            SelectCondition();
        }

        /// <summary>
        /// The two arguments go straight to SearchType_Click. 248 and 247 match the category ids
        /// compared in RefreshFilter.
        /// </summary>
        private void ProductSearchType_Click(object sender, EventArgs e)
        {
            SearchType_Click(2, 181);
        }
        private void OtherServiceSearchType_Click(object sender, EventArgs e)
        {
            SearchType_Click(3, 248);
        }
        private void ServiceSearchType_Click(object sender, EventArgs e)
        {
            SearchType_Click(3, 247);
        }

        /// <summary>
        /// The name is kept as a username only if a vendor profile exists. If only an email profile
        /// is found, the text moves into keywords. Otherwise, or on any non-OK response, the
        /// username is cleared. It always returns true.
        /// </summary>
        private async Task<bool> GetUserInfo(string username)
        {
            var shopinfo = await Api.GetUserPublicProfilesAsync(0, username, 0, 0, Profile.VendorID);

            if (shopinfo.Item1 == HttpStatusCode.OK)
            {
                var profs = shopinfo.Item2;
                if (profs.Vendor.Count > 0)
                {
                    filters.Username = username;
                }
                else if (profs.Email != null && profs.Email.Email != null && profs.Email.Email.Length > 0) {
                    filters.Username = "";
                    filters.KeyWords = username;
                } else {
                    filters.Username = "";
                }
            }
            else {
                filters.Username = "";
            }

            return true;
        }
    }
}
