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
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Gms.Ads;
using mp.Activities;
using mp.Core.Models;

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
            PriceFor selectedCategory = ServiceLocator.Formatter.GetPriceFor(filters.SectionId, filters.CategoryId);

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
            OtherServiceSearchType.Visibility = isCategorySelected && FiltersUtils.GetValueInt(filters.CategoryId) == 248 ? ViewStates.Gone : ViewStates.Visible;
            ServiceSearchType.Visibility = isCategorySelected && FiltersUtils.GetValueInt(filters.CategoryId) == 247 ? ViewStates.Gone : ViewStates.Visible;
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

#if USER_PROFILES
        // Nothing calls it, and no client looks up a user's public profiles by name.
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
#endif

        PageFilters filters;
        TextView PriceRange, PriceFrom, PriceTo, FilterCondition, VehicleMake, VehicleModel, PropertyType, Bedrooms, BuyNowOnly, PriceBetween;
        View PriceSeparator, PriceSeparator2, PriceSeparator3, FiltersLayout, NoFiltersLayout;
        AdView adView;

        const int RequestUsername = 1;
        const int RequestKeywords = 2;

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            Category = view.FindViewById<TextView>(Resource.Id.filter_category);
            ProductSearchType = view.FindViewById<TextView>(Resource.Id.filter_productsearchtype);
            OtherServiceSearchType = view.FindViewById<TextView>(Resource.Id.filter_otherservicesearchtype);
            ServiceSearchType = view.FindViewById<TextView>(Resource.Id.filter_servicesearchtype);
            PriceRange = view.FindViewById<TextView>(Resource.Id.filter_pricerange);
            PriceFrom = view.FindViewById<TextView>(Resource.Id.filter_pricefrom);
            PriceTo = view.FindViewById<TextView>(Resource.Id.filter_priceto);
            FilterCondition = view.FindViewById<TextView>(Resource.Id.filter_condition);
            VehicleMake = view.FindViewById<TextView>(Resource.Id.filter_vehiclemake);
            VehicleModel = view.FindViewById<TextView>(Resource.Id.filter_vehiclemodel);
            PropertyType = view.FindViewById<TextView>(Resource.Id.filter_propertytype);
            Bedrooms = view.FindViewById<TextView>(Resource.Id.filter_bedrooms);
            BuyNowOnly = view.FindViewById<TextView>(Resource.Id.filter_buynowonly);
            PriceBetween = view.FindViewById<TextView>(Resource.Id.filter_pricebetween);
            PriceSeparator = view.FindViewById(Resource.Id.filter_priceseparator);
            PriceSeparator2 = view.FindViewById(Resource.Id.filter_priceseparator2);
            PriceSeparator3 = view.FindViewById(Resource.Id.filter_priceseparator3);
            FiltersLayout = view.FindViewById(Resource.Id.filters_layout);
            NoFiltersLayout = view.FindViewById(Resource.Id.nofilters_layout);
            adView = view.FindViewById<AdView>(Resource.Id.filters_adview);

            Category.Click += CategoryTypes_Click;
            ProductSearchType.Click += ProductSearchType_Click;
            OtherServiceSearchType.Click += OtherServiceSearchType_Click;
            ServiceSearchType.Click += ServiceSearchType_Click;
            PriceRange.Click += PriceRange_Click;
            PriceFrom.Click += PriceFrom_Click;
            PriceTo.Click += PriceTo_Click;
            FilterCondition.Click += Condition_Click;
            VehicleMake.Click += VehicleMakeFilter_Click;
            VehicleModel.Click += VehicleModelFilter_Click;
            PropertyType.Click += PropertyTypeFilter_Click;
            Bedrooms.Click += Bedrooms_Click;
            BuyNowOnly.Click += BuyNowOnlyBtn_Click;
            view.FindViewById(Resource.Id.filter_fuel).Click += Fuel_Click;
            view.FindViewById(Resource.Id.filter_transmission).Click += Transmission_Click;
            view.FindViewById(Resource.Id.filter_doors).Click += Doors_Click;
            view.FindViewById(Resource.Id.filter_region).Click += Region_Click;
            view.FindViewById(Resource.Id.filter_locality).Click += Locality_Click;
            view.FindViewById(Resource.Id.filter_username).Click += Username_Click;
            view.FindViewById(Resource.Id.filter_keywords).Click += Keywords_Click;
            view.FindViewById(Resource.Id.filter_reset).Click += resetTextClick;
            view.FindViewById(Resource.Id.filter_done).Click += doneTextClick;
        }

        /// <summary>
        /// The filters of the list on screen, which the host keeps; else the given ones.
        /// </summary>
        private void GetFiltersFromActivity(PageFilters fallback)
        {
            filters = ((MainActivity)Activity).Filters ?? fallback;
        }

        private void LoadTopBannerAd()
        {
            adView.LoadAd(new AdRequest.Builder().Build());
        }

        ICache Cache => ((PageLoader)ServiceLocator.Api).Cache;

        /// <summary>
        /// Tells the list on screen that its filters changed and shows them here.
        /// </summary>
        private void FiltersChanged()
        {
            ((IFilterActivity)Activity).FiltersChanged();
            RefreshFilter();
        }

        /// <summary>
        /// Shows a page of the flyout in place of this one, titled as its row; the tag names the
        /// filter.
        /// </summary>
        private void ShowPage(BaseFragment page, int title, string tag)
        {
            ((IFilterContainer)ParentFragment).ShowFilterPage(page, GetString(title), tag, true);
        }

        /// <summary>
        /// A page of choices: a tap sets the filter, tells the list on screen and goes back to the
        /// filters. This page is gone by then, so the list page's own host is used.
        /// </summary>
        private void ShowListPage(List<StringId> choices, int title, string tag, Action<StringId> choose)
        {
            var items = new List<Tuple<int, List<StringId>>> { Tuple.Create(0, choices) };
            ShowPage(SelectListFragment.NewInstance(items, false, (page, e) =>
            {
                choose(choices[e.selectedIndex]);
                ((IFilterActivity)page.Activity).FiltersChanged();
                ((IFilterContainer)page.ParentFragment).HomeFilter(true);
            }), title, tag);
        }

        private List<StringId> Prices()
        {
            return Cache.GetFilterPrices(ServiceLocator.Formatter.GetPriceFor(filters.SectionId, filters.CategoryId)).Select(p => new StringId(string.Format("€{0}", p), p)).ToList();
        }

        private void ShowPriceRangePage()
        {
            var page = PriceRangeFragment.NewInstance(filters.MinPrice, filters.MaxPrice);
            page.Changed += (s, e) =>
            {
                page.GetPriceRange(out decimal min, out decimal max);
                filters.MinPrice = min;
                filters.MaxPrice = max;
                ((IFilterActivity)page.Activity).FiltersChanged();
            };
            ShowPage(page, Resource.String.filter_pricerange, FILTER_PRICERANGE);
        }

        private void ShowMinPricePage()
        {
            ShowListPage(Prices(), Resource.String.filter_pricefrom, FILTER_MINPRICE, c => filters.MinPrice = c.Id);
        }

        private void ShowMaxPricePage()
        {
            ShowListPage(Prices(), Resource.String.filter_priceto, FILTER_MAXPRICE, c => filters.MaxPrice = c.Id);
        }

        private void ShowVehicleMakePage()
        {
            ShowListPage(Cache.GetCarMakes().Select((m, i) => new StringId(m, i)).ToList(), Resource.String.filter_vehiclemake, FILTER_VEHICLEMAKE, c =>
            {
                filters.VehicleMake = c.Item;
                filters.VehicleModel = PageFilters.Default;
            });
        }

        private void ShowVehicleModelPage()
        {
            ShowListPage(Cache.GetCarModels(filters.VehicleMake).Select((m, i) => new StringId(m, i)).ToList(), Resource.String.filter_vehiclemodel, FILTER_VEHICLEMODEL, c => filters.VehicleModel = c.Item);
        }

        private void ShowFuelPage()
        {
            ShowListPage(Cache.GetFuelList(), Resource.String.filter_fuel, FILTER_FUEL, c => filters.Fuel = c.GetIntId());
        }

        private void ShowTransmissionPage()
        {
            ShowListPage(Cache.GetTransmissionList(), Resource.String.filter_transmission, FILTER_TRANSMISSION, c => filters.Transmission = c.GetIntId());
        }

        private void ShowDoorsPage()
        {
            ShowListPage(Cache.GetDoorsList(), Resource.String.filter_doors, FILTER_DOORS, c => filters.Doors = c.GetIntId());
        }

        private void ShowPropertyTypePage()
        {
            ShowListPage(Cache.GetPropertyTypes(), Resource.String.filter_propertytype, FILTER_PROPERTYTYPE, c => filters.PropertyTypes = new[] { c.GetIntId() });
        }

        private void ShowBedroomsPage()
        {
            ShowListPage(Cache.GetPropertyBedroomsList(), Resource.String.filter_bedrooms, "", c => filters.Bedrooms = c.GetIntId());
        }

        private void ToggleBuyNowOnly()
        {
            filters.BuyNowOnly = !filters.BuyNowOnly;
            FiltersChanged();
        }

        /// <summary>
        /// A new region drops the localities of the old one.
        /// </summary>
        private void ShowRegionPage()
        {
            ShowListPage(Cache.GetRegions().Select(r => new StringId(r.Name, r.Id)).ToList(), Resource.String.filter_region, FILTER_REGION, c =>
            {
                filters.RegionId = c.GetIntId();
                filters.LocalityIds = new long[] { };
            });
        }

        private void ShowLocalityPage()
        {
            ShowListPage(Cache.GetLocalities(filters.RegionId).Select(l => new StringId(l.Name, l.Id)).ToList(), Resource.String.filter_locality, FILTER_LOCALITY, c => filters.LocalityIds = new[] { c.Id });
        }

        private void ResetFilter()
        {
            filters.ClearAllButQuery();
            FiltersChanged();
        }

        private void ReturnResult()
        {
            ((IFilterActivity)Activity).CloseFilters();
        }

        private void EditUsername()
        {
            EditString(Resource.String.filter_username, filters.Seller, RequestUsername);
        }

        private void EditKeywords()
        {
            EditString(Resource.String.filter_keywords, filters.Query, RequestKeywords);
        }

        /// <summary>
        /// Asks for the text in a dialog, which hands it back through OnActivityResult.
        /// </summary>
        private void EditString(int caption, string entry, int requestCode)
        {
            var dialog = SingleStringDialogFragment.newInstance(GetString(caption), entry);
            dialog.SetTargetFragment(this, requestCode);
            dialog.Show(ParentFragmentManager, "");
        }

        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (resultCode != (int)Result.Ok)
            {
                return;
            }

            string entry = data.GetStringExtra(SingleStringDialogFragment.I_ENTRY);
            if (requestCode == RequestUsername)
            {
                filters.Seller = entry;
            }
            else if (requestCode == RequestKeywords)
            {
                filters.Query = entry;
            }
            FiltersChanged();
        }

        /// <summary>
        /// The category page lists the sections, then a section's categories; each choice sets the
        /// filters, and a category (not a move between levels) goes back to the filters.
        /// </summary>
        private void ShowCategoryPage()
        {
            var page = new CategoriesFilterFragment();
            page.CategoryChanged += (sender, args) =>
            {
                filters.SectionId = args.SectionId;
                filters.CategoryId = args.MovedUpOrDown ? -1 : args.CategoryId;
                ((IFilterActivity)sender.Activity).FiltersChanged();
                if (!args.MovedUpOrDown)
                {
                    ((IFilterContainer)sender.ParentFragment).HomeFilter(true);
                }
            };
            ShowPage(page, Resource.String.filter_category, FILTER_CATEGORY);
        }

        private void SelectCondition()
        {
            var conditions = new[] { RalmeMex.ItemCondition.Any, RalmeMex.ItemCondition.Used, RalmeMex.ItemCondition.New };
            ShowListPage(conditions.Select(c => new StringId(ServiceLocator.Formatter.ItemConditionLabel(c), (long)c)).ToList(), Resource.String.filter_condition, FILTER_CONDITION, c => filters.Condition = (RalmeMex.ItemCondition)c.Id);
        }

        /// <summary>
        /// Searches the given section and category: products or one kind of service.
        /// </summary>
        private void SearchType_Click(int sectionId, int categoryId)
        {
            filters.SectionId = sectionId;
            filters.CategoryId = categoryId;
            FiltersChanged();
        }
    }
}
