/*
 * Hosts the add-listing wizard. Each step is a child fragment in wizardLayout, made by CreateStep
 * and shown by ShowStep, which hands the step the model as JSON in its Arguments. The shared Next,
 * Back, Done and Cancel buttons forward to the current step, and the step calls back through
 * IWizardContainer to move, change buttons, or blur the bar while it works. The model and the
 * button-bar state are saved as JSON in the instance state and re-applied in OnViewStateRestored,
 * which also shows the model's step when no step was restored. In edit mode OnTokenAcquired loads
 * the listing from the server before the model's lookup data is initialized.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using Android.Content;
using Android.Gms.Common;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Autofac;
using RalmeMex;
using mp.Core.ViewModels;
using Newtonsoft.Json;

namespace mp.Fragments
{
    [FragmentOptions(HasDefaultMenu = true)]
    public partial class AddListingFragment : BaseFragment, IWizardContainer
    {
        /// <summary>
        /// Key shared with the step fragments, which read the model from their Arguments under the
        /// same string.
        /// </summary>
        const string modelKey = "model";
        const string buttonStateKey = "buttonstate";

        const int imgUploadEnvStage = 1;
        const int imgUploadEnvStaging = 2;
        const int imgUploadEnvProd = 3;

        Button btnNext;
        Button btnBack;
        Button btnDone;
        Button btnCancel;
        View vLinkingBackground;
        IWizardFragment currentWizardFragment;
        View vLinkingCircle;

        /// <summary>
        /// Snapshot of the bar taken when it is blurred and re-applied when the blur ends.
        /// </summary>
        ButtonStates btnBarStateOnLinking;
        /// <summary>
        /// False while buttons are disabled or a step animation runs, and MoveStep ignores requests
        /// during that time.
        /// </summary>
        bool allowWizardMove;

        public AddListingFragment()
        {
            btnBarStateOnLinking = new ButtonStates();
            allowWizardMove = true;
        }

        /// <summary>
        /// Fills the model with fixed sample values. The title gets the current time appended, so
        /// each run's title differs.
        /// </summary>
        void CreateDefaultsForDebugging()
        {
            Model.Title = GetString(Resource.String.init_title) + DateTime.Now.ToLongTimeString();
            Model.Description = GetString(Resource.String.init_descr);
            Model.Condition = RalmeMex.ItemCondition.New;
            Model.ContactTel = GetString(Resource.String.init_contact);
            Model.Price = 123;
            Model.Bedrooms = 3;
            Model.PropertyType = 2;
            Model.Pool = 1;
            Model.FinishLevel = 1;
            Model.GardenOrYard = 1;
            Model.LocalityId = 14;
            Model.RegYear = 2000;
            Model.Mileage = 20000;
            Model.Imported = 0;
            Model.VehicleModel = GetString(Resource.String.init_vehmodel);
            Model.VehicleMake = GetString(Resource.String.init_vehmake);
            Model.Fuel = 1;
            Model.EngineSize = 1000;
            Model.Doors = 4;
            Model.Transmission = 1;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.AddListingLayout, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            Diagnostics2.Log(GetString(Resource.String.fragm_oncreateview));
            base.OnViewCreated(view, savedInstanceState);

            // Capture references to Layout components
            btnNext = view.FindViewById<Button>(Resource.Id.btnNext);
            btnBack = view.FindViewById<Button>(Resource.Id.btnBack);
            btnDone = view.FindViewById<Button>(Resource.Id.btnSubmit);
            btnCancel = view.FindViewById<Button>(Resource.Id.btnCancel);

            btnNext.Click += OnNext_Click;
            btnBack.Click += OnBack_Click;
            btnDone.Click += OnDone_Click;
            btnCancel.Click += OnCancel_Click;

            // The wrapper's visibility becomes ButtonsVisible in the saved state. The progress
            // circle is shown only while the bar is blurred.
            vLinkingBackground = view.FindViewById(Resource.Id.linkWrapper);
            vLinkingCircle = view.FindViewById(Resource.Id.linkProgress);
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            SaveState(outState);
        }

        public override void OnViewStateRestored(Bundle savedInstanceState)
        {
            Diagnostics2.Log(GetString(Resource.String.fragm_onviewstaterestored));
            base.OnViewStateRestored(savedInstanceState);
            //Get and set values
            ButtonStates newState = new ButtonStates();

            // newState starts all enabled and visible and is replaced only when the bundle holds a
            // saved bar.
            RestoreState(savedInstanceState, ref newState);

            ApplyButtonBarState(newState);

            // A step restored by the child fragment manager keeps its own saved model; the
            // container's Model is not pushed into it again.
            currentWizardFragment = GetCurrentStepFragment();

            // On first creation the container is empty: the model's step goes in.
            if (currentWizardFragment == null)
            {
                ShowStep(Model.WizardStep, CreateStep(Model.WizardStep));
            }
        }

        private void SaveState(Bundle outState)
        {
            if (outState == null)
                return;

            // The whole model is saved, including WizardStep, so the step to show survives process
            // death.
            outState.PutString(modelKey, JsonConvert.SerializeObject(Model));

            //Get and set values
            ButtonStates state = new ButtonStates();
            GetButtonBarState(state);

            outState.PutString(buttonStateKey, JsonConvert.SerializeObject(state));
        }

        private void GetButtonBarState(ButtonStates state)
        {
            // Before OnViewCreated binds the buttons this leaves the state untouched, so SaveState
            // then stores the all-true defaults.
            if (state == null || btnNext == null)
                return;

            Diagnostics2.Log(string.Format(GetString(Resource.String.addlist_get_btns), (btnNext.Enabled ? GetString(Resource.String.addlist_txt_enabled) : GetString(Resource.String.addlist_txt_disabled))));

            state.NextEnabled = btnNext.Enabled;
            state.BackEnabled = btnBack.Enabled;
            state.DoneEnabled = btnDone.Enabled;
            state.CancelEnabled = btnCancel.Enabled;

            // ApplyButtonBarState restores this value through ShowButtonBar.
            state.ButtonsVisible = vLinkingBackground.Visibility == ViewStates.Visible;
        }

        private void ApplyButtonBarState(ButtonStates state)
        {
            if (state == null || btnNext == null)
                return;

            Diagnostics2.Log(string.Format(GetString(Resource.String.addlist_set_btns), (state.NextEnabled ? GetString(Resource.String.addlist_txt_enabled) : GetString(Resource.String.addlist_txt_disabled))));

            btnNext.Enabled = state.NextEnabled;
            btnBack.Enabled = state.BackEnabled;
            btnDone.Enabled = state.DoneEnabled;
            btnCancel.Enabled = state.CancelEnabled;

            ShowButtonBar(state.ButtonsVisible);
        }

        public override void OnAttachFragment(AndroidX.Fragment.App.Fragment childFragment)
        {
            base.OnAttachFragment(childFragment);

            // Each wizard step, including one restored after recreation, gets this fragment as its
            // container. The step needs that for PrevClicked, ShowButton and the bar calls.
            if (childFragment is IWizardFragment)
            {
                IWizardFragment wizardFragment = childFragment as IWizardFragment;
                wizardFragment.SetWizardContainer(this);
            }
        }

        /// <summary>
        /// async void, so the awaited work finishes after the callback has returned. In edit mode
        /// the listing is loaded first, so Model holds the server's values before Model.Init is
        /// awaited.
        /// </summary>
        public override async void OnTokenAcquired()
        {
            // The owner's edit loads the listing before the wizard goes on with it.
            if (Model.IsEditing)
            {
                await LoadListing();
            }

            await Model.Init(ClientFact.FetchPage(AuthorizationProvider.Get(Activity), 0, RealHostActivity), ClientFact.FetchByCode(AuthorizationProvider.Get(Activity), 0, RealHostActivity), ClientFact.FetchById(0, RealHostActivity));
        }

        /// <summary>
        /// The listing being edited comes from the server into the model; the wizard opens on its
        /// details, as an edit has no section or category to choose.
        /// </summary>
        async Task LoadListing()
        {
            var (status, listing) = await ClientFact.FetchPage(AuthorizationProvider.Get(Activity), 0, RealHostActivity).GetListing(Model.PKID);
            // On any other status, or a null listing, the model stays as NewInstance left it and
            // no step is shown from here.
            if (status == HttpStatusCode.OK && listing != null)
            {
                EditListing(listing);
            }
        }

        void EditListing(ListingDefinition listing)
        {
            Model.FromListingDefinition(listing);
            // ShowStep sets WizardStep to GetDetails, so a later Next or Back moves from there.
            ShowStep(AddListingStep.GetDetails, CreateStep(AddListingStep.GetDetails));
        }

        void OnCancel_Click(object sender, EventArgs e)
        {
            // Each bar button does nothing until a step is current. Otherwise the step decides
            // what the press means.
            if (currentWizardFragment == null)
                return;

            currentWizardFragment.CancelClicked();
        }

        void OnDone_Click(object sender, EventArgs e)
        {
            if (currentWizardFragment == null)
                return;

            currentWizardFragment.DoneClicked();
        }

        void OnBack_Click(object sender, EventArgs e)
        {
            if (currentWizardFragment == null)
                return;

            currentWizardFragment.BackClicked();
        }

        void OnNext_Click(object sender, EventArgs e)
        {
            if (currentWizardFragment == null)
                return;

            currentWizardFragment.NextClicked();
        }

        public override bool OnBackPressed()
        {
            // Only when the step's numeric value is above 1 is the press consumed and passed to
            // the step's BackClicked, and it is consumed even when no step is current. Otherwise
            // false lets the host handle Back.
            if ((int)Model.WizardStep > 1)
            {
                if (currentWizardFragment == null)
                    return true;

                currentWizardFragment.BackClicked();
                return true;
            }

            return false;
        }

        #region IWizardContainer implementation

        public void ShowButton(WizardButton button, bool show, bool enable)
        {
            // An unknown button id gives null, and the call is ignored.
            Button btn = GetButtonById(button);

            if (btn != null)
            {
                // Gone leaves no gap for a hidden button. enable is applied whether or not the
                // button shows.
                btn.Visibility = show ? ViewStates.Visible : ViewStates.Gone;
                btn.Enabled = enable;
            }
        }

        public void ShowButtonBar(bool show)
        {
            if (vLinkingBackground != null)
            {
                vLinkingBackground.Visibility = show ? ViewStates.Visible : ViewStates.Gone;
            }
        }

        /// <summary>
        /// Blur and unblur go in pairs. The snapshot is taken on blur, so a second blur before the
        /// unblur would store the already disabled buttons.
        /// </summary>
        public void BlurButtonBar(bool blur)
        {
            if (vLinkingBackground != null)
            {
                if (blur)
                {
                    GetButtonBarState(btnBarStateOnLinking);

                    btnNext.Enabled = false;
                    btnBack.Enabled = false;
                    btnDone.Enabled = false;
                    btnCancel.Enabled = false;

                    // The circle starts fully transparent and fades in, and the fade-out's end
                    // action hides it again.
                    vLinkingCircle.Alpha = 0;
                    vLinkingCircle.Visibility = ViewStates.Visible;

                    vLinkingCircle.Animate()
                    .Alpha(1);
                }
                else
                {
                    // The snapshot also restores the bar's visibility as it was at blur time.
                    ApplyButtonBarState(btnBarStateOnLinking);

                    vLinkingCircle.Animate()
                    .Alpha(0)
                    .WithEndAction(new AlphaEndHider(this));
                }
            }
        }

        private Button GetButtonById(WizardButton buttonId)
        {
            switch (buttonId)
            {
                case WizardButton.Next:
                    return btnNext;
                case WizardButton.Back:
                    return btnBack;
                case WizardButton.Cancel:
                    return btnCancel;
                case WizardButton.Done:
                    return btnDone;
            }

            return null;
        }
        #endregion

        public IWizardFragment GetCurrentStepFragment()
        {
            if (ChildFragmentManager != null)
            {
                // An empty container, or a fragment in wizardLayout that is not an
                // IWizardFragment, gives null.
                AndroidX.Fragment.App.Fragment fragment = ChildFragmentManager.FindFragmentById(Resource.Id.wizardLayout);
                return fragment as IWizardFragment;
            }

            return null;
        }

        /// <summary>
        /// Only Next and Back are touched. Clearing allowWizardMove also stops NextClicked and
        /// PrevClicked from moving while the buttons are disabled.
        /// </summary>
        public void DisableButtons()
        {
            btnNext.Enabled = false;
            btnBack.Enabled = false;
            allowWizardMove = false;
        }

        public void EnableButtons()
        {
            btnNext.Enabled = true;
            btnBack.Enabled = true;
            allowWizardMove = true;
        }

        public void SetButtonText(WizardButton button, string text)
        {
            Button btn = GetButtonById(button);

            if (btn != null)
            {
                btn.Text = text;
            }
        }

        private static object lockObject = new object();

        class AlphaEndHider : Java.Lang.Object, Java.Lang.IRunnable
        {
            AddListingFragment owner;

            public AlphaEndHider(AddListingFragment fragment)
            {
                this.owner = fragment;
            }

            /// <summary>
            /// Runs when the fade-out ends, so the circle ends up Gone rather than only
            /// transparent.
            /// </summary>
            public void Run()
            {
                owner.vLinkingCircle.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// The listing being built. Each step works on its own copy and hands it back when the
        /// wizard moves on.
        /// </summary>
        AddListingViewModel Model = new AddListingViewModel();

        /// <summary>
        /// The button bar as saved with the instance state; enabled and shown until set otherwise.
        /// </summary>
        class ButtonStates
        {
            public bool NextEnabled { get; set; } = true;
            public bool BackEnabled { get; set; } = true;
            public bool DoneEnabled { get; set; } = true;
            public bool CancelEnabled { get; set; } = true;
            public bool ButtonsVisible { get; set; } = true;
        }

        /// <summary>
        /// The wizard for a new listing, or, given a listing's id, for editing that listing.
        /// </summary>
        public static AddListingFragment NewInstance(long listingId = 0)
        {
            // Example: NewInstance(42) sets PKID to 42 and IsEditing to true, while the default 0
            // gives a new listing.
            var fragment = new AddListingFragment();
            fragment.Model.PKID = listingId;
            fragment.Model.IsEditing = listingId > 0;
            return fragment;
        }

        void RestoreState(Bundle inState, ref ButtonStates state)
        {
            // Model and state stay untouched when there is no bundle or a key is missing.
            if (inState == null)
                return;

            string model = inState.GetString(modelKey);
            if (model != null)
                Model = JsonConvert.DeserializeObject<AddListingViewModel>(model);

            string buttons = inState.GetString(buttonStateKey);
            if (buttons != null)
                state = JsonConvert.DeserializeObject<ButtonStates>(buttons);
        }

        public void NextClicked()
        {
            // Called by a step through IWizardContainer. MoveStep adds the direction, +1 here and
            // -1 in PrevClicked, to the model's WizardStep.
            MoveStep(1);
        }

        public void PrevClicked()
        {
            MoveStep(-1);
        }

        /// <summary>
        /// No step moves while a step's animation runs.
        /// </summary>
        public void OnAnimationStart()
        {
            allowWizardMove = false;
        }

        public void OnAnimationEnd()
        {
            allowWizardMove = true;
        }

        /// <summary>
        /// Moves one step on or back with the model the current step hands back; nothing moves past
        /// the first or last step.
        /// </summary>
        void MoveStep(int direction)
        {
            if (!allowWizardMove)
                return;

            // The current step's copy becomes the model, which is how edits made on one step reach
            // the next. If no step is current, or it hands back something else, the container's
            // model is kept.
            Model = currentWizardFragment?.GetModel() as AddListingViewModel ?? Model;

            // Adds the direction to the enum value. The range check below relies on the steps
            // being declared in order from GetSection to LastStep.
            var step = Model.WizardStep + direction;

            // Where the seller type is required, the seller says which kind they are before the
            // details; the step is not the wizard's own, so it draws its own button.
            if (direction > 0 && step == AddListingStep.GetDetails && Model.PropertySellerTypeRequired)
            {
                // WizardStep is not advanced here, so it still names the step before details.
                // SellerTypeChosen or Back picks up from there.
                SwitchChildFragment(Resource.Id.wizardLayout, PropertySellerTypeFragment.NewInstance(), null, 0, 0);
                ShowButtonBar(false);
                return;
            }

            // Back from the seller-type step shows the step it followed again.
            if (direction < 0 && ChildFragmentManager.FindFragmentById(Resource.Id.wizardLayout) is PropertySellerTypeFragment)
            {
                ShowStep(Model.WizardStep, CreateStep(Model.WizardStep));
                return;
            }

            // A move outside GetSection to LastStep is ignored; for example, Back on GetSection
            // changes nothing.
            if (step >= AddListingStep.GetSection && step <= AddListingStep.LastStep)
                ShowStep(step, CreateStep(step));
        }

        /// <summary>
        /// The seller type chosen on its step goes into the listing, and the details come next.
        /// </summary>
        public void SellerTypeChosen(EPropertySellerType sellerType)
        {
            // WizardStep still names the step before details, and ShowStep moves it to GetDetails.
            Model.PropertySellerType = sellerType;
            ShowStep(AddListingStep.GetDetails, CreateStep(AddListingStep.GetDetails));
        }

        /// <summary>
        /// Puts the step's screen into wizardLayout with the model in its arguments, and the button
        /// bar shows when the step has one.
        /// </summary>
        void ShowStep(AddListingStep step, BaseFragment fragment)
        {
            // WizardStep is set before serializing so that the step's copy carries its own step.
            Model.WizardStep = step;

            fragment.Arguments = new Bundle();
            fragment.Arguments.PutString(modelKey, JsonConvert.SerializeObject(Model));
            SwitchChildFragment(Resource.Id.wizardLayout, fragment, null, 0, 0);
            // The fragment must be non-null and implement IWizardFragment. Its HasButtonBar then
            // decides whether the shared bar shows.
            currentWizardFragment = (IWizardFragment)fragment;
            ShowButtonBar(currentWizardFragment.HasButtonBar());
        }

        /// <summary>
        /// The screen of a step; null while it is not in the app.
        /// </summary>
        static BaseFragment CreateStep(AddListingStep step)
        {
            // Each call makes a new fragment, so a step shown again starts from the model in its
            // Arguments, not from its earlier screen.
            switch (step)
            {
                case AddListingStep.GetSection:
                    return new AddListingGetSectionFragment();
                case AddListingStep.GetCategory:
                    return new AddListingGetCategoryFragment();
                case AddListingStep.GetPricing:
                    return new AddListingGetPricingFragment();
                case AddListingStep.GetDetails:
                    return new AddListingGetDetailsFragment();
                case AddListingStep.GetPhotos:
                    return new AddListingGetPhotosFragment();
                case AddListingStep.Create:
                    return new AddListingCreateFragment();
            }

            return null;
        }
    }
}
