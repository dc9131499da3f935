/*
 * Collects the first page of a sign-up form into a SignUpViewModel and hands it on to
 * SignUpFragmentPage2. The model travels as JSON under the "model" key. It is written to the save
 * bundle in OnSaveInstanceState and to page 2's Arguments on Next. OnCreateView reads it back from
 * the saved state or, on first creation, from Arguments. OnViewCreated then binds the views and
 * shows the company field according to the model's business flag.
 */
using System;
using mp.Activities;
using mp.Core.ViewModels;
using mp.Libs;
using RalmeMex;
using Newtonsoft.Json;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.OS;
using AndroidX.Fragment.App;
using Xamarin.Essentials;
using static System.String;

namespace mp.Fragments
{
    public partial class SignUpFragment : BaseFragment
    {
        private EditText mTbCompany;
        private EditText mTbFullName;
        private EditText mTbEmail;
        private EditText mTbMobileNumber;
        private Button mBtnBusAcc;
        private Button mBtnNext;
        private TextView mTvSignIn;
        private TextView mMTvMessage;

        /// <summary>
        /// Shared with SignUpFragmentPage2, which reads its Arguments under the literal "model";
        /// changing one without the other leaves page 2 without the page 1 data.
        /// </summary>
        private const string ModelKey = "model";

        public SignUpFragment()
        {
        }

        #region Override Methods

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            SaveViewStateValues(outState);
        }

        #endregion

        /// <summary>
        /// A null bundle is skipped. Otherwise the whole model goes in as one JSON string. Typed
        /// text is only included once GetFieldsValues has copied it into Model.
        /// </summary>
        private void SaveViewStateValues(Bundle bundle)
        {
            if (bundle == null) return;

            bundle.PutString(ModelKey, JsonConvert.SerializeObject(Model));
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Saved state wins over Arguments, so a recreated fragment keeps the model as it was
            // saved. This runs before OnViewCreated, so UpdateViewForSignUpType sees the restored
            // flag.
            if (savedInstanceState != null)
                RetrieveViewStateValues(savedInstanceState);
            else
                RetrieveViewStateValues(Arguments);

            View view = inflater.Inflate(Resource.Layout.signup1, container, false);
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            mTbCompany = view.FindViewById<EditText>(Resource.Id.tbCompany);
            mTbFullName = view.FindViewById<EditText>(Resource.Id.tbFullName);
            mTbEmail = view.FindViewById<EditText>(Resource.Id.tbEmail);
            mTbMobileNumber = view.FindViewById<EditText>(Resource.Id.tbMobileNumber);
            mBtnBusAcc = view.FindViewById<Button>(Resource.Id.btnBusAccount);
            mBtnNext = view.FindViewById<Button>(Resource.Id.bNext);
            mTvSignIn = view.FindViewById<TextView>(Resource.Id.tvSignIn);
            mMTvMessage = view.FindViewById<TextView>(Resource.Id.tvMessages);

            mBtnBusAcc.Click += BtnBusAcc_Click;
            mBtnNext.Click += BtnNext_Click;
            mTvSignIn.Click += TvSignIn_Click;

            UpdateViewForSignUpType();
        }

        #region UI events

        private void BtnBusAcc_Click(object sender, EventArgs e)
        {
            // Toggles the flag, false to true and back, then refreshes the layout to match.
            Model.IsBusiness = !IsBusinessAccount(Model);
            UpdateViewForSignUpType();
        }

        #endregion

        #region UI Helper methods

        private void UpdateViewForSignUpType()
        {
            // For a business account the company field is shown and Next gets the business label;
            // otherwise the field is Gone and the personal label is used.
            mTbCompany.Visibility = IsBusinessAccount(Model) ? ViewStates.Visible : ViewStates.Gone;
            mBtnNext.Text = IsBusinessAccount(Model) ? GetText(Resource.String.SignupBusAccount) : GetText(Resource.String.SignupPersAccount);
        }

        #endregion

        #region Validation

        private void GetFieldsValues()
        {
            // The company text is copied even while its field is hidden.
            Model.Company = mTbCompany.Text;
            Model.Name = mTbFullName.Text;
            Model.Email = mTbEmail.Text;
            Model.Telephone = mTbMobileNumber.Text;
        }
        #endregion

        /// <summary>
        /// Replaced by a new instance whenever a saved or passed model is found, so references to
        /// the old object are not updated.
        /// </summary>
        public SignUpViewModel Model = new SignUpViewModel();

        private void RetrieveViewStateValues(Bundle bundle)
        {
            // A null bundle or a missing key leaves the current Model in place.
            var model = bundle?.GetString(ModelKey);
            if (model != null)
                Model = JsonConvert.DeserializeObject<SignUpViewModel>(model);
        }

        private bool IsBusinessAccount(SignUpViewModel model)
        {
            return model.IsBusiness;
        }

        /// <summary>
        /// Page 1's check is the model's own step check; page 2 then takes the model over.
        /// </summary>
        private void BtnNext_Click(object sender, EventArgs e)
        {
            // Field values go into Model first so that ValidateStep1 checks what is on screen; a
            // failed check keeps the user on this page.
            GetFieldsValues();
            if (!Model.ValidateStep1())
                return;

            // Page 2 gets a fresh Arguments bundle holding the model JSON, in the same form it
            // reads back in its OnViewCreated.
            var page2 = new SignUpFragmentPage2 { Arguments = new Bundle() };
            SaveViewStateValues(page2.Arguments);
            Activity.SupportFragmentManager.AddOrReplaceFragment(Resource.Id.frame_container, page2, "",
                Resource.Animation.slide_in_right, Resource.Animation.slide_out_left);
        }

        private void TvSignIn_Click(object sender, EventArgs e)
        {
            // Finishing the host activity after starting login takes the sign-up flow off the back
            // stack.
            StartActivity(LoginActivity.NewIntent(Activity, LoginActivity.LoginProvider.Wellania));
            Activity.Finish();
        }
    }
}
