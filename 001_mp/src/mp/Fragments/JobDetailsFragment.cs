namespace mp.Fragments
{
    using System;
    using System.Threading.Tasks;

    using Android.Content;
    using Android.Gms.Ads;
    using Android.Graphics;
    using Android.OS;
    using Android.Runtime;
    using Android.Util;
    using Android.Views;
    using Android.Widget;

    using AndroidX.Fragment.App;

    using mp.Activities;

    using RalmeMex;
    using Newtonsoft.Json;

    /// <summary>
    /// Job details fragment.
    /// </summary>
    public partial class JobDetailsFragment : BaseFragment
    {
        private TextView txtJobTitle;
        private TextView txtViewJobLocation;
        private TextView txtPostedBy;
        private TextView poster;
        private TextView txtJobExpires;
        private TextView txtIndustryName;
        private TextView txtJobStatus;
        private TextView txtCompanyDescription;
        private TextView txtJobDescription;
        private TextView jobstatust;
        private TextView txtJobInfo;
        private ImageView logo;
        private TextView txtJobID;
        private Button btnGoWebsite;
        private Button btnApply;
        private Button btnShareJob;
        private LinearLayout layoutFooter;
        // Banner Ads
        private LinearLayout layoutBannerAd;
        private AdView adView_Bottom;
        private AdView adView_TopFixedSize;
        private AdView adView_TopSmart;
        private const int RequestCode_WebView = 1;
        private const int RequestCode_Login = 2;
        private const string keystate = "model";

        /// <summary>
        ///  Instantiate the fragment.
        /// </summary>
        /// <param name="ItemID">Document Id.</param>
        /// <returns>Fragment.</returns>
        public static JobDetailsFragment NewInstance(long ItemID)
        {
            JobDetailsFragment loFrag = new JobDetailsFragment();
            // The item id is stored on the model before serialising, so the Arguments bundle
            // carries the id under the "model" key from the moment the fragment is created.
            loFrag.Model.ItemID = ItemID;

            loFrag.Arguments = new Bundle();
            // Reusing SaveInstanceState means the arguments and the saved state share one JSON
            // format under the same key.
            loFrag.SaveInstanceState(loFrag.Arguments);

            return loFrag;
        }

        /// <inheritdoc/>
        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            // The model is written as JSON on every save. This keeps the item id across recreation
            // once it has been copied into Arguments.
            this.SaveInstanceState(outState);
        }

        private void SaveInstanceState(Bundle outState)
        {
            if (outState != null)
            {
                // This literal is the same text as keystate, so the two must stay in step.
                outState.PutString("model", JsonConvert.SerializeObject(this.Model));
            }
        }

        /// <inheritdoc/>
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        /// <inheritdoc/>
        public override View OnCreateView(
            LayoutInflater inflater, 
            ViewGroup container,
            Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.fragment_jobdetails, container, false);
            // The ads SDK is initialised before any banner below calls LoadAd.
            Android.Gms.Ads.MobileAds.Initialize(Context);

            Config lookConfig = BaseFragment.GetStaticConfig();

            // Bottom Banner Ad
            this.SetupBannerAd(view, ref this.adView_Bottom, Resource.Id.adView_Bottom_JobDetails, lookConfig.AdmobJobDetailsAdVisible);

            // Top Banner Ad
            this.SetupBannerAd(view, ref this.adView_TopFixedSize, Resource.Id.adView_Top_JobDetails, lookConfig.AdmobTopBannerAdVisible);

            // SMart Banner
            this.SetupBannerAd(view, ref this.adView_TopSmart, Resource.Id.adView_TopSmart_JobDetails, lookConfig.AdmobTopSmartBannerAdVisible);


            return view;
        }

        private void SetupBannerAd(View view, ref AdView currentAdView, int Resource_Id, bool loadAdConfigBool)
        {
            // The AdView is looked up even when ads are off, so the field is never left null and
            // the view can be hidden. The layout must contain every one of the three ids.
            currentAdView = view.FindViewById<AdView>(Resource_Id);
            if (loadAdConfigBool)
            {
                Android.Gms.Ads.AdRequest adRequest = new Android.Gms.Ads.AdRequest.Builder().Build();
                currentAdView.LoadAd(adRequest);
                currentAdView.Visibility = ViewStates.Visible;
            }
            else
            {
                currentAdView.Visibility = ViewStates.Gone;
            }
        }

        private void BtnShareJob_Click(object sender, EventArgs e)
        {
            if (this.Model == null)
            {
                return;
            }

            ExternalJob jobDetails = this.Model;

            Intent shareIntent = new Intent(Intent.ActionSend);
            shareIntent.SetType("text/plain");
            shareIntent.PutExtra(Intent.ExtraSubject, "Job Opportunity");
            shareIntent.PutExtra(Intent.ExtraText, $"Check out this exciting job opportunity: {jobDetails.GetItemURL()}");

            StartActivity(Intent.CreateChooser(shareIntent, "VelroTro - Share Job"));
        }

        /// <inheritdoc/>
        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
        }

        /// <inheritdoc/>
        public async override void OnTokenAcquired()
        {
            // The last-viewed date is recorded only after the detail load finishes. Failures are
            // caught inside the load, so this line still runs after one.
            await this.LoadJobDetail();
            MainActivity.AttemptRecordLastViewedDate(this);
        }

        /// <summary>
        /// Handles the 'Visit Site' button event.
        /// </summary>
        /// <param name="sender">Event Sender.</param>
        /// <param name="e">Event params.</param>
        private void BtnGoWebsite_Click(object sender, EventArgs e)
        {
            // Trim runs on the external link after the external check, which assumes the link is
            // non-null whenever the item is marked external.
            if (this.Model != null && this.Model.GetItemIsExternal() && this.Model.GetItemExternalLink().Trim().Length > 0)
            {
                // Start WebView Intent
                Intent intent = new Intent(Android.Content.Intent.ActionView);
                string externalURL = this.Model.GetItemExternalLink();
                if (!externalURL.StartsWith("http://") && !externalURL.StartsWith("https://"))
                {
                    externalURL = "https://" + externalURL;
                }

                intent.SetData(Android.Net.Uri.Parse(externalURL));
                this.StartActivity(intent);
            }
            else
            {
                // This branch is also reached when Model is null, and in that case it dereferences
                // it.
                Intent intent = mp.Activities.WebViewActivity.MakeIntent(this.Context, this.Model.GetItemURL());
                // The request code lets OnActivityResult tell this result apart from the login
                // request code.
                this.StartActivityForResult(intent, RequestCode_WebView);
            }
        }

        /// <inheritdoc/>
        public async override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            // On Web View Result - respond to analytics
            if (requestCode == RequestCode_WebView)
            {
                if (resultCode == (int)WebViewActivity.EResult.UPDATEANALYTICS)
                {
                    // A site visit is recorded only when the web view returns UPDATEANALYTICS. A
                    // false result is only logged.
                    if (await this.ActiveToken.RecordJobSiteVisit(this.Model.ItemID))
                    {
                        this.LogInfo("Job details: Recorded Visit Site");
                    }
                    else
                    {
                        this.LogInfo("Job details: Did not re-apply");
                    }
                }
            }
        }

        private async Task LoadJobDetail()
        {
            try
            {
                // This result is fetched but never read. Any exception it throws still skips
                // loading the detail.
                Tuple<System.Net.HttpStatusCode, RalmeMex.UserApplicationsForJob> result = await this.ActiveToken.GetApplicationForJob(this.Model.ItemID);
                this.ApplyDetailResult(await this.ActiveToken.GetJobDetail(this.Model.ItemID));
            }
            catch (System.Exception e)
            {
                Console.WriteLine(e);
                // The spinner is turned off only on failure. On success, ApplyDetailResult is left
                // to handle it.
                this.ShowSpinner(false);
            }
        }
    }
}
