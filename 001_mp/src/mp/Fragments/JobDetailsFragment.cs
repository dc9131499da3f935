/*
 * Shows one job's details, with up to three banner ads and buttons to share the job, visit its
 * site or apply. All state lives in a JobDetailsModel. It is serialized as JSON into the arguments
 * when the fragment is made and into the saved state, and OnViewCreated reads it back from the
 * saved state first, then from the arguments. Loading starts in OnTokenAcquired: it fetches the
 * user's applications for the job, then the job detail, and fills the model and the views. The
 * share and visit handlers read the loaded job from the model and do nothing until it has arrived.
 */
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
    using mp.Core.ViewModels;

    using Firebase.Crashlytics;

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
        /// <summary>
        /// Marks a result from the in-app web view started by the visit button, so OnActivityResult
        /// can tell it apart.
        /// </summary>
        private const int RequestCode_WebView = 1;
        private const int RequestCode_Login = 2;
        /// <summary>
        /// Bundle key for the model's JSON; SaveInstanceState writes the same text as a literal,
        /// and the two must stay equal for the restore in OnViewCreated to find it.
        /// </summary>
        private const string keystate = "model";

        /// <summary>
        ///  Instantiate the fragment.
        /// </summary>
        /// <param name="ItemID">Document Id.</param>
        /// <returns>Fragment.</returns>
        public static JobDetailsFragment NewInstance(long ItemID)
        {
            // The id is set before the save below, so the arguments carry it; saved the other way
            // round, they would hold the default id.
            JobDetailsFragment loFrag = new JobDetailsFragment();
            loFrag.Model.ItemID = ItemID;

            loFrag.Arguments = new Bundle();
            // Arguments outlive the instance, so a fragment the system rebuilds still knows which
            // job to load.
            loFrag.SaveInstanceState(loFrag.Arguments);

            return loFrag;
        }

        /// <inheritdoc/>
        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            // Runs after the base save, and adds the whole model, including any loaded job, to the
            // bundle.
            this.SaveInstanceState(outState);
        }

        private void SaveInstanceState(Bundle outState)
        {
            // A null bundle is skipped rather than written.
            if (outState != null)
            {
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
            // Ads are initialised before SetupBannerAd below builds any ad request.
            Android.Gms.Ads.MobileAds.Initialize(Context);

            // Each of the config's three banner flags decides whether one of the three ad views
            // loads or is hidden.
            Config lookConfig = LocalCache.GetConfig();

            // Bottom Banner Ad
            this.SetupBannerAd(view, ref this.adView_Bottom, Resource.Id.adView_Bottom_JobDetails, lookConfig.ShowJobsBanner1);

            // Top Banner Ad
            this.SetupBannerAd(view, ref this.adView_TopFixedSize, Resource.Id.adView_Top_JobDetails, lookConfig.ShowJobsBanner2);

            // SMart Banner
            this.SetupBannerAd(view, ref this.adView_TopSmart, Resource.Id.adView_TopSmart_JobDetails, lookConfig.ShowJobsBanner3);


            return view;
        }

        /// <summary>
        /// Takes the field by ref so the looked-up view is stored in it. When the flag is false no
        /// request is made and the view is set to Gone; for example, ShowJobsBanner2 false leaves
        /// the top fixed-size banner hidden and unloaded.
        /// </summary>
        private void SetupBannerAd(View view, ref AdView currentAdView, int Resource_Id, bool loadAdConfigBool)
        {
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
            // Job is null until the detail has loaded, and the share text needs its DetailsURL.
            if (this.Model.Job == null)
            {
                return;
            }

            JobDetailsModel jobDetails = this.Model;

            Intent shareIntent = new Intent(Intent.ActionSend);
            shareIntent.SetType("text/plain");
            shareIntent.PutExtra(Intent.ExtraSubject, "Job Opportunity");
            shareIntent.PutExtra(Intent.ExtraText, $"Check out this exciting job opportunity: {jobDetails.Job.DetailsURL}");

            // Wrapping the intent in a chooser lets the user pick the app to share with.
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
            // LoadJobDetail catches its own exceptions, so the last viewed date below is recorded
            // whether or not the load worked.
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
            // Nothing to visit before the job has loaded.
            if (this.Model.Job == null)
            {
                return;
            }

            // Jobs that are applied for on a website with a non-blank application URL open in an
            // outside viewer; all others fall through to the in-app web view.
            if (this.Model.Job.ApplyWebsite && this.Model.Job.ApplicationURL.Trim().Length > 0)
            {
                // Start WebView Intent
                Intent intent = new Intent(Android.Content.Intent.ActionView);
                string externalURL = this.Model.Job.ApplicationURL;
                if (!externalURL.StartsWith("http://") && !externalURL.StartsWith("https://"))
                {
                    externalURL = "https://" + externalURL;
                }

                intent.SetData(Android.Net.Uri.Parse(externalURL));
                this.StartActivity(intent);
            }
            else
            {
                Intent intent = mp.Activities.WebViewActivity.MakeIntent(this.Context, this.Model.Job.DetailsURL);
                // Started for a result so that OnActivityResult can record the visit when the web
                // view asks for it.
                this.StartActivityForResult(intent, RequestCode_WebView);
            }
        }

        /// <inheritdoc/>
        public async override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            // On Web View Result - respond to analytics
            if (requestCode == RequestCode_WebView)
            {
                // Only the web view's analytics result records a visit; any other request code or
                // result is ignored.
                if (resultCode == (int)WebViewActivity.EResult.UPDATEANALYTICS)
                {
                    // The outcome of recording the visit is only logged, and the screen does not
                    // change either way.
                    if (await ClientFact.FetchList("", 0, RealHostActivity).RecordJobSiteVisit(this.Model.ItemID))
                    {
                        FirebaseCrashlytics.Instance.Log("Job details: Recorded Visit Site");
                    }
                    else
                    {
                        FirebaseCrashlytics.Instance.Log("Job details: Did not re-apply");
                    }
                }
            }
        }

        private async Task LoadJobDetail()
        {
            // On any exception the error is written to the console and the spinner hidden, and the
            // views keep whatever they showed before.
            try
            {
                // The user's earlier applications come first; any exception they throw still skips
                // loading the detail.
                JobsApiClient client = ClientFact.FetchList("", 0, RealHostActivity);
                Tuple<System.Net.HttpStatusCode, RalmeMex.UserApplicationsForJob> result = await client.GetApplicationsForJob(this.Model.ItemID, false);
                // Only the applications object is used and the status code is ignored;
                // ApplyApplicationsResult treats a null object as no application.
                this.ApplyApplicationsResult(result.Item2);
                this.ApplyDetailResult(await client.GetJobDetail(this.Model.ItemID));
            }
            catch (System.Exception e)
            {
                Console.WriteLine(e);
                this.ShowSpinner(false);
            }
        }

        /// <summary>
        /// The job shown, by the id the screen was opened for, and what the user may do with it.
        /// </summary>
        internal JobDetailsModel Model = new JobDetailsModel();

        /// <inheritdoc/>
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // Saved state wins over the arguments, so a rebuilt screen keeps its loaded job. With
            // neither bundle present, json is null and the model keeps its default ItemID.
            string json = (savedInstanceState ?? this.Arguments)?.GetString(keystate);
            if (json != null)
            {
                // The model is replaced as a whole, not merged.
                this.Model = JsonConvert.DeserializeObject<JobDetailsModel>(json);
            }

            this.txtJobTitle = view.FindViewById<TextView>(Resource.Id.txtJobTitle);
            this.txtViewJobLocation = view.FindViewById<TextView>(Resource.Id.txtViewJobLocation);
            this.txtPostedBy = view.FindViewById<TextView>(Resource.Id.txtPostedBy);
            this.poster = view.FindViewById<TextView>(Resource.Id.poster);
            this.txtJobExpires = view.FindViewById<TextView>(Resource.Id.txtJobExpires);
            this.txtIndustryName = view.FindViewById<TextView>(Resource.Id.txtIndustryName);
            this.txtJobStatus = view.FindViewById<TextView>(Resource.Id.txtJobStatus);
            this.txtCompanyDescription = view.FindViewById<TextView>(Resource.Id.txtCompanyDescription);
            this.txtJobDescription = view.FindViewById<TextView>(Resource.Id.txtJobDescription);
            this.jobstatust = view.FindViewById<TextView>(Resource.Id.jobstatust);
            this.txtJobInfo = view.FindViewById<TextView>(Resource.Id.txtJobInfo);
            this.logo = view.FindViewById<ImageView>(Resource.Id.logo);
            this.txtJobID = view.FindViewById<TextView>(Resource.Id.txtJobID);
            this.btnGoWebsite = view.FindViewById<Button>(Resource.Id.btnGoWebsite);
            this.btnApply = view.FindViewById<Button>(Resource.Id.btnApply);
            this.btnShareJob = view.FindViewById<Button>(Resource.Id.btnShareJob);
            this.layoutFooter = view.FindViewById<LinearLayout>(Resource.Id.layoutFooter);
            this.layoutBannerAd = view.FindViewById<LinearLayout>(Resource.Id.layoutBannerAd);

            // The handlers are attached again each time a view is created, to that view's buttons.
            this.btnShareJob.Click += this.BtnShareJob_Click;
            this.btnGoWebsite.Click += this.BtnGoWebsite_Click;
            this.btnApply.Click += this.BtnApply_Click;
        }

        /// <summary>
        /// The user's earlier application to this job, if any, and whether they may apply.
        /// </summary>
        private void ApplyApplicationsResult(RalmeMex.UserApplicationsForJob applications)
        {
            // With no applications object, CanApply is false, DateApplied is null and
            // AlreadyApplied is false.
            this.Model.CanApply = applications?.CanApply ?? false;
            this.Model.DateApplied = applications?.DateApplied;
            // AlreadyApplied is derived only from whether a date of application came back.
            this.Model.AlreadyApplied = this.Model.DateApplied != null;
        }

        /// <summary>
        /// Shows the job; Apply shows only when the user may apply, and an earlier application
        /// shows its date.
        /// </summary>
        private void ApplyDetailResult(JobDetail job)
        {
            this.Model.Job = job;
            // EndDate is nullable, and comparing null with a date gives false, so a job without an
            // end date never counts as expired.
            this.Model.Expired = job.EndDate < DateTime.Now;
            this.txtJobTitle.Text = job.JobTitle;
            this.txtPostedBy.Text = job.Company;
            this.poster.Text = job.Recruiter;
            this.txtViewJobLocation.Text = job.Locality;
            // The single category id is passed as a one-element array to get its name text.
            this.txtIndustryName.Text = ServiceLocator.Formatter.GetCategoryNames(new long[] { job.CategoryID }, "");
            // A job without an end date shows an empty expiry text.
            this.txtJobExpires.Text = job.EndDate?.ToShortDateString();
            this.txtJobID.Text = job.PKID.ToString();
            this.txtJobDescription.Text = job.Description;
            this.txtCompanyDescription.Text = job.Qualifications;
            this.logo.LoadImage(job.LogoUrl);
            this.btnGoWebsite.SetVisibleOrGone(job.ApplyWebsite);
            // For example, CanApply true with an EndDate of yesterday makes Expired true and hides
            // Apply.
            this.btnApply.SetVisibleOrGone(this.Model.CanApply && !this.Model.Expired);
            this.txtJobInfo.SetVisibleOrGone(this.Model.AlreadyApplied);
            if (this.Model.AlreadyApplied)
            {
                // DateApplied.Value is only read here, where AlreadyApplied guarantees it has a
                // value.
                this.txtJobInfo.Text = string.Format(this.GetString(Resource.String.job_applied_on), this.Model.DateApplied.Value.ToShortDateString());
            }

            // The spinner is hidden here on success and in LoadJobDetail's catch on failure.
            this.ShowSpinner(false);
        }

        /// <summary>
        /// The application form takes the place of the details; Back returns to them.
        /// </summary>
        private void BtnApply_Click(object sender, EventArgs e)
        {
            // Uses the parent's fragment manager, so the apply form replaces whatever fills
            // frame_container, and it receives the same job id.
            this.ParentFragmentManager.BeginTransaction()
                .Replace(Resource.Id.frame_container, ApplyJobFragment.NewInstance(this.Model.ItemID))
                .AddToBackStack(null)
                .Commit();
        }
    }
}
