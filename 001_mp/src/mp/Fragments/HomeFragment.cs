/*
 * Home screen fragment that shows a banner ad, a setup card and four lists: popular jobs, newest
 * listings, recently viewed listings and popular category icons. OnCreateView inflates the layout
 * and starts the ad, and OnViewCreated wires the views and adapters. OnResume then loads all
 * sections into _savedDataModels through HandleSetupCompleteAsync before calling
 * ConfigApplier.Apply. ShowSections pushes that model into the adapters, capped by the Config it
 * is given. SaveData writes the model to the saved-state bundle as JSON, and tapping the setup
 * card clears the recent listings and collapses the card.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using Autofac;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Android.Widget;
using Android.Runtime;
using Newtonsoft.Json;
using AndroidX.AppCompat.App;
using AndroidX.RecyclerView.Widget;
using System.Threading;
using Android.Gms.Ads;
using static Android.Gms.Ads.AdView;
using mp.Core.ViewModels;
using RalmeMex;
using System.Security.Cryptography;

namespace mp.Fragments
{
    [FragmentOptions(HasDefaultMenu = true)]
    public partial class HomeFragment : BaseFragment
    {
        AdView mAdView;

        RecyclerView _mostPopularJobsrecyclerView;

        JobListAdapter _mostPopularJobsrecyclerViewAdapter;
        ListingSection _searchResultsRecyclerViewAdapter;
        ListingSection _savedJobsRecyclerViewAdapter;
        CategoryIconAdapter _categoryIconAdapter;

        View emptyView, setupView, errorView, noInternetView;
        const bool DEBUG = true;
        object _lock = new object();
        TextView welcomeTxt;
        TextView mostSavedTxt;
        const string SearchResultModelKeyName = "model";
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_home, container, false);
            MobileAds.Initialize(Context);
            mAdView = view.FindViewById<AdView>(Resource.Id.adView);
            var adRequest = new AdRequest.Builder().Build();
            mAdView.LoadAd(adRequest);


            return view;
        }
        /// <summary>
        /// Being async void, any exception not caught here escapes with no caller to receive it;
        /// the two Java exception types caught below are swallowed.
        /// </summary>
        public override async void OnResume()
        {
            base.OnResume();
            try
            {
                // The load is skipped during a configuration change such as rotation, and while
                // the current thread holds _lock, so the model already in memory is kept.
                if (!Activity.IsChangingConfigurations && !Monitor.IsEntered(_lock))
                {
                    // Passing -1 asks for as many newest listings as the configuration's
                    // HomeFeaturedListings value.
                    await HandleSetupCompleteAsync(-1);
                    ConfigApplier.Apply(this);
                }
            }
            catch (Java.Lang.NullPointerException) { }
            catch (Java.Lang.IllegalStateException) { }
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            SaveData(outState);
        }
        void SaveData(Bundle mbundle)
        {
            // The key is the field name "_savedDataModels". A null bundle writes nothing.
            if (mbundle != null) mbundle.PutString(nameof(_savedDataModels), JsonConvert.SerializeObject(_savedDataModels));
        }

        void Handle_MostPopOnItemClick(object sender, RVClickEventArgs e)
        {
            // The adapter's item id for the tapped row is passed to JobDetailsActivity as the
            // job's id.
            var mostpopitemid = _mostPopularJobsrecyclerViewAdapter.GetItemId(e.Position);
            var intent = JobDetailsActivity.NewIntent(Context, mostpopitemid);
            StartActivity(intent);
        }
      
        /// <summary>
        /// A listing row of either section opens the listing's details with the row's title and
        /// image.
        /// </summary>
        void Handle_ListingOnItemClick(object sender, RVClickEventArgs e)
        {
            // Both listing adapters share this handler, so the sender tells which list was tapped.
            // TryGetItem skips positions with no item.
            if (((ListingSection)sender).TryGetItem(e.Position, out ListItemModel item))
            {
                StartActivity(ItemDetailsActivity.NewIntent(Context, item.PKID, true, item.Title, item.Image));
            }
        }

        /// <summary>
        /// A category icon opens that category's listings on the main screen.
        /// </summary>
        void Handle_CategoryOnItemClick(object sender, RVClickEventArgs e)
        {
            // The icon adapter is built from a prefix of Categories, taken with Take, so icon
            // position n matches Categories[n].
            var category = _savedDataModels.Categories[e.Position];
            Activity.SupportFragmentManager.AddOrReplaceFragment(Resource.Id.frame_container, ListingsFragment.NewInstance(new mp.Core.Models.PageFilters { SectionId = category.SectionID, CategoryId = category.ID }, false), null);
        }

       void Handle_SetupOnClick(object sender, EventArgs e)
        {
            Analytics.TrackSetupClick();
            // Recent is emptied before the collapse, so the reapplied configuration shows no
            // recently viewed listings.
            _savedDataModels.Recent.Clear();
            // CompleteSetup runs as the callback once the collapse is done.
            setupView.CollapseView(100, new Action(() => CompleteSetup()));
        }

        /// <summary>
        /// What the home screen shows; SaveData puts it into the saved state.
        /// </summary>
        HomeViewModel _savedDataModels = new HomeViewModel();
        RecyclerView _categoryIconsRecyclerView;

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            setupView = view.FindViewById(Resource.Id.setupView);
            emptyView = view.FindViewById(Resource.Id.emptyView);
            errorView = view.FindViewById(Resource.Id.errorView);
            noInternetView = view.FindViewById(Resource.Id.noInternetView);
            mostSavedTxt = view.FindViewById<TextView>(Resource.Id.mostSavedTxt);
            setupView.Click += Handle_SetupOnClick;

            _mostPopularJobsrecyclerViewAdapter = new JobListAdapter();
            _mostPopularJobsrecyclerViewAdapter.ItemClick += Handle_MostPopOnItemClick;
            _mostPopularJobsrecyclerView = ListOf(view, Resource.Id.mostPopularJobs, _mostPopularJobsrecyclerViewAdapter);
            _searchResultsRecyclerViewAdapter = new ListingSection(Context, false, false);
            _searchResultsRecyclerViewAdapter.ItemClick += Handle_ListingOnItemClick;
            ListOf(view, Resource.Id.searchResults, _searchResultsRecyclerViewAdapter);
            _savedJobsRecyclerViewAdapter = new ListingSection(Context, false, false);
            _savedJobsRecyclerViewAdapter.ItemClick += Handle_ListingOnItemClick;
            ListOf(view, Resource.Id.savedData, _savedJobsRecyclerViewAdapter);
            // The category list starts with no adapter; ShowSections gives it a new one each time
            // it runs.
            _categoryIconsRecyclerView = ListOf(view, Resource.Id.categoryIcons, null);
        }

        /// <summary>
        /// Finds the RecyclerView with the given id, gives it a LinearLayoutManager and the adapter
        /// (which may be null), and returns it.
        /// </summary>
        RecyclerView ListOf(View view, int id, RecyclerView.Adapter adapter)
        {
            var list = view.FindViewById<RecyclerView>(id);
            list.SetLayoutManager(new LinearLayoutManager(Context));
            list.SetAdapter(adapter);
            return list;
        }

        /// <summary>
        /// Loads the home sections into _savedDataModels: the most popular jobs, count newest
        /// listings (-1: as many as the configuration shows), the listings viewed lately and the
        /// popular categories. A failed request shows the error view; offline nothing is asked for.
        /// </summary>
        async Task HandleSetupCompleteAsync(int count)
        {
            // When offline, only the no-internet view changes and the model keeps whatever it held
            // before.
            noInternetView.SetVisibleOrGone(!IsOnline);
            if (!IsOnline)
            {
                return;
            }

            var jobs = await ClientFact.FetchList("", 0, RealHostActivity).GetFeaturedJobs();
            var listings = ClientFact.FetchPage("", 0, RealHostActivity);
            // A negative count falls back to the configuration. For example, -1 with
            // HomeFeaturedListings 5 requests 5 listings, while a count of 3 requests 3.
            var newest = await listings.GetRecentListings(count < 0 ? LocalCache.GetConfig().HomeFeaturedListings : count);
            // The ids come from the locally stored recent listings and are sent in their stored
            // order.
            var viewed = await listings.GetListingsByIds(LocalCache.LoadRecentListings().RecentListings.Select(r => r.ListingId).ToList());
            // The error view shows if any of the three responses is not OK. The model is still
            // filled from whatever came back.
            errorView.SetVisibleOrGone(jobs.Item1 != HttpStatusCode.OK || newest.Item1 != HttpStatusCode.OK || viewed.Item1 != HttpStatusCode.OK);

            // A response with no body becomes an empty list, so a failed request clears that
            // section instead of keeping older items.
            _savedDataModels.Jobs = (jobs.Item2?.Items ?? new JobItem[0]).Select(j => new JobItemModel(j)).ToList();
            _savedDataModels.Featured = (newest.Item2?.Items ?? new ListItem[0]).Select(l => new ListItemModel(l)).ToList();
            _savedDataModels.Recent = (viewed.Item2?.Items ?? new ListItem[0]).Select(l => new ListItemModel(l)).ToList();
            // The popular categories as the categories screen stored them, with the section id in
            // Timestamp.
            var cache = ((PageLoader)ServiceLocator.Api).Cache;
            // A null result from LoadPopularCategories gives an empty list. Category names and
            // section types are looked up in the page loader's cache.
            _savedDataModels.Categories = (LocalCache.LoadPopularCategories()?.Categories ?? new List<LocalCache.RecentItem>())
                .Select(c => new CategoryInfo { ID = c.ItemId, SectionID = c.Timestamp, Name = cache.GetCategoryName(c.ItemId), SectionType = cache.GetSection(c.Timestamp)?.Type })
                .ToList();
        }

        /// <summary>
        /// Shows each section with as many items as the configuration allows, the recently viewed
        /// title only when there are such listings, and the empty view when no list has any.
        /// </summary>
        internal void ShowSections(Config config)
        {
            // Take caps each list. With HomeFeaturedJobs 3 and 10 loaded jobs, the first 3 show;
            // with only 2 loaded, both show.
            Show(_mostPopularJobsrecyclerViewAdapter, _savedDataModels.Jobs.Take(config.HomeFeaturedJobs).ToList());
            Show(_searchResultsRecyclerViewAdapter, _savedDataModels.Featured.Take(config.HomeFeaturedListings).ToList());
            Show(_savedJobsRecyclerViewAdapter, _savedDataModels.Recent.Take(config.HomeRecent).ToList());
            _categoryIconAdapter = new CategoryIconAdapter(_savedDataModels.Categories.Take(config.HomeQuickLinks).ToList());
            // The handler is attached to each new adapter, so the category list is not left
            // without click handling after a refresh.
            _categoryIconAdapter.ItemClick += Handle_CategoryOnItemClick;
            _categoryIconsRecyclerView.SetAdapter(_categoryIconAdapter);
            // This checks the full Recent list, not the capped one, so a HomeRecent of 0 with
            // saved listings still shows the title.
            mostSavedTxt.SetVisibleOrGone(_savedDataModels.Recent.Count > 0);
            // Counts the untruncated job, newest and recent lists; categories are not counted. For
            // example, 0 jobs, 0 newest and 2 recent leaves the empty view hidden.
            emptyView.SetVisibleOrGone(_savedDataModels.Jobs.Count + _savedDataModels.Featured.Count + _savedDataModels.Recent.Count == 0);
        }

        void Show<T>(PagedAdapter<T> adapter, List<T> items) where T : IListItem
        {
            // The items are replaced first, and NotifyDataSetChanged then makes the list redraw
            // them.
            adapter.SetItems(Context, items);
            adapter.NotifyDataSetChanged();
        }

        /// <summary>
        /// Once the setup card has collapsed it is gone, and the sections show what is left.
        /// </summary>
        void CompleteSetup()
        {
            // Gone rather than invisible, so the card no longer takes up layout space.
            setupView.Visibility = ViewStates.Gone;
            ConfigApplier.Apply(this);
        }
    }
}
