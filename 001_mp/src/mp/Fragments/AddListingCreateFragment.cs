/*
 * Runs the last step of the add-listing wizard: it uploads the listing it was handed, waits for
 * the outcome as a local broadcast, and shows either a working view or a finished view. The model
 * comes in as JSON under the model key, from Arguments on first creation or from the saved bundle
 * after that, and goes back out the same way in OnSaveInstanceState. OnTokenAcquired starts the
 * upload, the static UploadListing sends the create-result broadcast, and CreateResultReceiver
 * passes it to HandleCreateResult on the UI thread. The receiver is registered in OnCreate and
 * removed in OnDestroy, so it outlives view recreation but not the fragment.
 */
using System;
using System.Net;
using Android.Content;
using Android.Gms.Common;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Autofac;
using AndroidX.LocalBroadcastManager.Content;
using RalmeMex;
using mp.Core.ViewModels;
using Newtonsoft.Json;
using Polly;


namespace mp.Fragments
{
    public partial class AddListingCreateFragment : BaseFragment, IWizardFragment
    {
        /// <summary>
        /// Same key string the wizard container uses when it puts the model in a step's Arguments,
        /// so RestoreState can read either source with one lookup.
        /// </summary>
        const string modelKey = "model";
        /// <summary>
        /// Key under which mLastErrorMsg is saved and restored.
        /// </summary>
        const string titleKey = "title";

        /// <summary>
        /// Set by the wizard container through SetWizardContainer when this step attaches; the Back
        /// button goes through it and does nothing while it is null.
        /// </summary>
        IWizardContainer container;

        Button btnNext;
        Button btnBack;
        Button btnDone;
        Button btnCancel;

        /// <summary>
        /// Text from Spatula.DescribeError for the last result, kept across recreation through
        /// titleKey.
        /// </summary>
        string mLastErrorMsg;

        LinearLayout linkLayout;
        TextView textLayout;
        TextView textContent;
        ImageView imgWorking;
        ImageView imgFinished;

        /// <summary>
        /// A new instance is made in each OnCreate, and the same instance must be passed to
        /// UnregisterReceiver in OnDestroy.
        /// </summary>
        CreateResultReceiver receiver;

        View vFrameSpaceTop;

        public AddListingCreateFragment()
        {
            this.container = null;
            listingToCreate = null;
        }

        /// <summary>
        /// Writes nothing when the bundle is null. The model is serialized whole, so its
        /// WorkStarted, WorkDone, Success and PKID values survive process death together with the
        /// listing.
        /// </summary>
        private void SaveState(Bundle outState)
        {
            if (outState == null)
                return;

            outState.PutString(modelKey, JsonConvert.SerializeObject(listingToCreate));
            outState.PutString(titleKey, this.mLastErrorMsg);
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            SaveState(outState);
        }

        public override void OnViewStateRestored(Bundle savedInstanceState)
        {
            base.OnViewStateRestored(savedInstanceState);

            RestoreState(savedInstanceState);

            if (Spatula.IsListingCreated(listingToCreate)) // This fragment already did its job, and it was restored because app a was refreshed in Android memory
            {
                // The views are already bound because OnViewCreated runs before this, so a listing
                // that already has a result gets its finished or retry view back without another
                // upload.
                ShowProgressActivity(Spatula.DoesListingHaveServerError(listingToCreate), Spatula.DescribeError(Spatula.GetLastError(listingToCreate)));
            }
        }

        public void SetWizardContainer(IWizardContainer container)
        {
            this.container = container;
        }

        public object GetModel()
        {
            return listingToCreate;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Restoring here, before OnResume and OnTokenAcquired run, gives their checks the
            // model instead of null.
            RestoreState(savedInstanceState);

            RegisterBroadcastReceivers();
        }

        public override void OnDestroy()
        {
            UnregisterBroadcastReceivers();

            base.OnDestroy();
        }

        public override void OnResume()
        {
            // This only redraws the working view for work already under way. The upload itself
            // starts in OnTokenAcquired, so resuming does not send the listing again.
            if (Spatula.CanWorkOnListing(listingToCreate) && !Spatula.IsListingCreated(listingToCreate))
            {
                StartListingUpdate();
            }

            base.OnResume();
        }

        void RegisterBroadcastReceivers()
        {
            // Register for the particular broadcast based on ACTION string
            receiver = new CreateResultReceiver(this);
            IntentFilter filter = new IntentFilter(BroadcastIntents.CreateListingResultAction);

            LocalBroadcastManager.GetInstance(Context).RegisterReceiver(receiver, filter);
        }

        void UnregisterBroadcastReceivers()
        {
            LocalBroadcastManager.GetInstance(Context).UnregisterReceiver(receiver);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.AddListingCreateLayout, container, false);
        }

        public override void OnTokenAcquired()
        {
            // A listing that already has a result is left alone, and one Spatula cannot work on
            // yet gets a fresh upload. One already in progress waits for its broadcast.
            if (Spatula.IsListingCreated(listingToCreate))
                return;

            if (!Spatula.CanWorkOnListing(listingToCreate))
            {
                // Start from scratch
                StartNewListingCreation();
            }
        }

        void OnDone_Click(object sender, EventArgs e)
        {
            // The created listing's details open, and this activity is finished so Back does not
            // return to the wizard.
            Intent intent = ItemDetailsActivity.NewIntent(Activity, listingToCreate.PKID, false, "", "");

            StartActivity(intent);

            Activity.Finish();
        }

        void OnRetry_Click(object sender, EventArgs e)
        {
            // Clearing WorkDone before restarting lets the listing count as unfinished again while
            // the new upload runs.
            listingToCreate.WorkDone = false;

            HideProgressActivity();

            // With no listing to upload, the finished view comes back with an empty message.
            if (!StartNewListingCreation())
            {
                ShowProgressActivity(false, "");
            }
        }

        void BroadcastListingResult()
        {
            // Tells other screens, through ItemCreatedAction, the id of a listing the server
            // saved. It is called only after PKID has been copied from the result.
            Intent intent = new Intent(BroadcastIntents.ItemCreatedAction);
            intent.PutExtra(BroadcastIntents.ListingIdExtra, listingToCreate.PKID);
            LocalBroadcastManager.GetInstance(Context).SendBroadcast(intent);
        }

        /// <summary>
        /// When state is true it shows the working layout with Next (wired to retry) and Back, and
        /// leaves textContent as it was. When false it shows the finished layout with Done and
        /// errorMsg. HandleCreateResult passes the server-error flag as state, so a server error
        /// lands on the retry layout. Only linkLayout is null-checked, so OnViewCreated must have
        /// run first.
        /// </summary>
        void ShowProgressActivity(bool state, string errorMsg)
        {
            if (linkLayout != null)
                linkLayout.Visibility = ViewStates.Visible;

            if (state)
            {
                imgFinished.Visibility = ViewStates.Gone;
                imgWorking.Visibility = ViewStates.Visible;
                btnDone.Visibility = ViewStates.Gone;
                btnNext.Visibility = ViewStates.Visible;
                btnBack.Visibility = ViewStates.Visible;

                textLayout.Text = GetString(Resource.String.fglst_work);
                vFrameSpaceTop.Visibility = ViewStates.Visible;
            }
            else
            {
                imgFinished.Visibility = ViewStates.Visible;
                imgWorking.Visibility = ViewStates.Gone;
                btnDone.Visibility = ViewStates.Visible;
                btnNext.Visibility = ViewStates.Gone;
                btnBack.Visibility = ViewStates.Gone;
                textLayout.Text = GetString(Resource.String.fglst_finished);
                textContent.Text = errorMsg;
                vFrameSpaceTop.Visibility = ViewStates.Gone;
            }
        }

        void HideProgressActivity()
        {
            if (linkLayout != null)
                linkLayout.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// The wizard's bar stays hidden on this step because HasButtonBar returns false, so these
        /// four wizard callbacks are empty and this screen's own buttons act instead.
        /// </summary>
        public void NextClicked()
        {
        }

        public void DoneClicked()
        {
        }

        public void BackClicked()
        {
        }

        public void CancelClicked()
        {
        }

        public bool HasButtonBar()
        {
            return false;
        }

        /// <summary>
        /// The listing to create or update, with where its work stands.
        /// </summary>
        AddListingViewModel listingToCreate;

        /// <summary>
        /// Reads the saved state, or on first creation the arguments the wizard gave.
        /// </summary>
        void RestoreState(Bundle inState)
        {
            inState = inState ?? Arguments;
            if (inState == null)
                return;

            // A missing model key leaves the current listing as it is, so a bundle without it does
            // not clear a listing already read.
            string model = inState.GetString(modelKey);
            if (model != null)
                listingToCreate = JsonConvert.DeserializeObject<AddListingViewModel>(model);
            mLastErrorMsg = inState.GetString(titleKey);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Next and Back here are this screen's own buttons from AddListingCreateLayout, not
            // the wizard's. Next is wired to retry.
            btnNext = view.FindViewById<Button>(Resource.Id.btnNext);
            btnBack = view.FindViewById<Button>(Resource.Id.btnBack);
            btnDone = view.FindViewById<Button>(Resource.Id.btnDone);
            btnCancel = view.FindViewById<Button>(Resource.Id.btnCancel);
            linkLayout = view.FindViewById<LinearLayout>(Resource.Id.linkLayout);
            textLayout = view.FindViewById<TextView>(Resource.Id.textLayout);
            textContent = view.FindViewById<TextView>(Resource.Id.textContent);
            imgWorking = view.FindViewById<ImageView>(Resource.Id.imgWorking);
            imgFinished = view.FindViewById<ImageView>(Resource.Id.imgFinished);
            vFrameSpaceTop = view.FindViewById(Resource.Id.vFrameSpaceTop);

            btnDone.Click += OnDone_Click;
            btnNext.Click += OnRetry_Click;
            btnBack.Click += OnBack_Click;
            btnCancel.Click += OnCancel_Click;
        }

        /// <summary>
        /// As the wizard's Back: the step before comes back.
        /// </summary>
        void OnBack_Click(object sender, EventArgs e)
        {
            container?.PrevClicked();
        }

        /// <summary>
        /// As the wizard's Cancel: the caller is told that nothing was saved, and the wizard closes.
        /// </summary>
        void OnCancel_Click(object sender, EventArgs e)
        {
            Activity.SetResult(Android.App.Result.Canceled);
            Activity.Finish();
        }

        /// <summary>
        /// The working view, while the listing's work goes on.
        /// </summary>
        void StartListingUpdate()
        {
            ShowProgressActivity(true, "");
        }

        /// <summary>
        /// Saves the listing and uploads its photos. The result comes back as the create-result
        /// broadcast, so a screen recreated meanwhile still hears it. False when there is no
        /// listing to work on.
        /// </summary>
        bool StartNewListingCreation()
        {
            if (listingToCreate == null)
                return false;

            // WorkStarted is set before the upload so that a model saved mid-upload records that
            // work began.
            listingToCreate.WorkStarted = true;
            StartListingUpdate();
            // The application context and the token are read here on the UI thread. The upload
            // then runs without any reference to this fragment.
            UploadListing(Context.ApplicationContext, AuthorizationProvider.Get(Activity), listingToCreate.ToListingDefinition(true));
            return true;
        }

        /// <summary>
        /// Static and given the application context, so it can finish and broadcast after this
        /// fragment is gone, and any recreated fragment registered for CreateListingResultAction
        /// receives the result. The status travels as an int under ThreadIdExtra and the result as
        /// JSON under CommentDataExtra. A null result is written as JSON null and read back as
        /// null.
        /// </summary>
        static async void UploadListing(Android.Content.Context context, string token, ListingDefinition listing)
        {
            var (status, result) = await ItemClient.UploadListingAsync(token, listing, null, null, true);

            Intent intent = new Intent(BroadcastIntents.CreateListingResultAction);
            intent.PutExtra(BroadcastIntents.ThreadIdExtra, (int)status);
            intent.PutExtra(BroadcastIntents.CommentDataExtra, JsonConvert.SerializeObject(result));
            LocalBroadcastManager.GetInstance(context).SendBroadcast(intent);
        }

        /// <summary>
        /// A saved listing takes the server's id and is announced; either way the result shows,
        /// with the server's error when there is one.
        /// </summary>
        void HandleCreateResult(HttpStatusCode status, CreateOrUpdateResult result)
        {
            // Example: status OK with result.Success true sets Success and AllDone, copies
            // result.PKID and broadcasts it. Status 500 or a null result leaves Success false and
            // PKID unchanged, and the view is then chosen by the server-error check below.
            listingToCreate.WorkDone = true;
            listingToCreate.Result = result;
            listingToCreate.Success = status == HttpStatusCode.OK && result != null && result.Success;
            listingToCreate.AllDone = listingToCreate.Success;

            if (listingToCreate.Success)
            {
                listingToCreate.PKID = result.PKID;
                BroadcastListingResult();
            }

            // The message is stored before the view changes, so a later save keeps the same text.
            mLastErrorMsg = Spatula.DescribeError(Spatula.GetLastError(listingToCreate));
            ShowProgressActivity(Spatula.DoesListingHaveServerError(listingToCreate), mLastErrorMsg);
        }

        private partial class CreateResultReceiver : BroadcastReceiver
        {
            AddListingCreateFragment owner;

            public CreateResultReceiver(AddListingCreateFragment owner)
            {
                this.owner = owner;
            }

            private sealed class ResultHandler
            {
                public Intent ResultIntent;
                public CreateResultReceiver Owner;

                internal void HandleResult()
                {
                    // A missing status extra reads as 500, which HandleCreateResult treats as a
                    // failure.
                    HttpStatusCode status = (HttpStatusCode)ResultIntent.GetIntExtra(BroadcastIntents.ThreadIdExtra, 500);
                    CreateOrUpdateResult result = JsonConvert.DeserializeObject<CreateOrUpdateResult>(ResultIntent.GetStringExtra(BroadcastIntents.CommentDataExtra));
                    Owner.owner.HandleCreateResult(status, result);
                }
            }

            /// <summary>
            /// The result is handled on the UI thread, by the screen the receiver belongs to.
            /// </summary>
            public override void OnReceive(Android.Content.Context context, Intent intent)
            {
                var handler = new ResultHandler { ResultIntent = intent, Owner = this };
                // While the fragment is detached Activity is null, so the result is dropped and
                // the model keeps whatever state it had.
                owner.Activity?.RunOnUiThread(handler.HandleResult);
            }
        }
    }
}
