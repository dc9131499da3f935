using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using Autofac;
using Google.Android.Material.FloatingActionButton;
using System;
using Android.Widget;
using Android.Runtime;
using Newtonsoft.Json;
using AndroidX.AppCompat.App;
using AndroidX.RecyclerView.Widget;
using System.Threading;
using Android.Gms.Ads;
using static Android.Gms.Ads.AdView;
using Java.Security;
using System.Security.Cryptography;
using Java.Sql;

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
            // MobileAds.Initialize runs before LoadAd, so the SDK is started before the first
            // banner request.
            MobileAds.Initialize(Context);
            mAdView = view.FindViewById<AdView>(Resource.Id.adView);
            var adRequest = new AdRequest.Builder().Build();
            mAdView.LoadAd(adRequest);


            return view;
        }
        /// <summary>
        /// As an async void override, exceptions thrown after the first await reach the catch
        /// blocks below only if their type matches; any other type escapes to the caller.
        /// </summary>
        public override async void OnResume()
        {
            base.OnResume();
            try
            {
                // Monitor.IsEntered is true only when this thread already holds _lock, so a resume
                // that re-enters while that thread is inside the lock skips the reload; a
                // configuration change also skips it, since the fragment is about to be recreated.
                if (!Activity.IsChangingConfigurations && !Monitor.IsEntered(_lock))
                {
                    // Setup completion is awaited before ConfigApplier.Apply runs, so the applied
                    // configuration sees the finished setup state.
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
            // The key is the field name, so renaming _savedDataModels changes the key that the
            // saved JSON is stored under.
            if (mbundle != null) mbundle.PutString(nameof(_savedDataModels), JsonConvert.SerializeObject(_savedDataModels));
        }

        void Handle_MostPopOnItemClick(object sender, RVClickEventArgs e)
        {
            // The adapter's id for the tapped position is what the detail screen receives, not the
            // position itself.
            var mostpopitemid = _mostPopularJobsrecyclerViewAdapter.GetItemId(e.Position);
            var intent = JobDetailActivity.NewIntent(Context, mostpopitemid);
            StartActivity(intent);
        }
      
       void Handle_SetupOnClick(object sender, EventArgs e)
        {
            Analytics.TrackSetupClick();
            ListingCache.Get(_savedDataModels).Clear();
            ViewAnimator.Animate(setupView, 100, new Action(() => CompleteSetup()));
        }
    }
}
