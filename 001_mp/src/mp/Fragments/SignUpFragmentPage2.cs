/*
 * Second sign-up page: it reads the page 1 model from Arguments, adds a username and password, and
 * submits the whole model to the server. The click handler checks connectivity and that the two
 * passwords match. It then makes two calls in order: a validation, then the sign-up itself. Any
 * failure shows the collected error texts in the message view and stays on this page. A successful
 * sign-up replaces this fragment with SignUpFragmentFinal, which carries the server's result.
 */
using System;
using System.Linq;
using System.Net;
using Android.Views;
using Android.Widget;
using Android.OS;
using mp.Activities;
using mp.Controls;
using mp.Core.ViewModels;
using mp.Libs;
using RalmeMex;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Android.Text;

namespace mp.Fragments
{
    public partial class SignUpFragmentPage2 : BaseFragment
    {
        #region Fields
        private EditText mTbUsername;
        private Button mBtnSignup;
        private TextView mTvSignIn;
        private TextView mMTvMessage;
        #endregion
        public SignUpFragmentPage2()
        {
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.signup2, container, false);
            return view;
        }

        #region UI events

        private async void BtnSignup_Click(object sender, EventArgs e)
        {
            var activity = GetBaseActivity();
            // When offline, the click returns silently before any field is read.
            if (!IsOnline)
                return;

            GetFieldsValues();
            Helpers.ClearErrors(mMTvMessage);
            // Both values were trimmed in GetFieldsValues, so "abc " and "abc" count as a match.
            if (Model.Password != Model.ConfirmPassword)
            {
                Helpers.ShowErrors(mMTvMessage, false, new string[] { StringLookup.GetString(5103) });
                return;
            }

            // The whole model, page 1 fields included, is formatted once and the same data is sent
            // to both calls.
            var signUpData = ServiceLocator.Formatter.Format(Model, 2);
            var validationResults = new ValidateResults();
            var signedUp = false;
            var client = ClientFact.FetchByCode(AuthorizationProvider.Get(activity), 0, activity,
                ClientSettings.Get(activity));
            // The sign-up takes two server calls. SignUp runs only after ValidateSignUp returns OK
            // with CanProceed true.
            var serviceResult = await client.ValidateSignUp(signUpData);
            var signupResult = new SignUpResult();
            // A non-OK status gives a fresh ValidateResults, so any errors shown afterwards do not
            // come from the server.
            if (serviceResult.Item1 != HttpStatusCode.OK)
            {
                validationResults = new ValidateResults();
            }
            else if (!serviceResult.Item2.CanProceed)
            {
                // When the server says the sign-up cannot proceed, its own validation results are
                // the ones shown.
                validationResults = serviceResult.Item2;
            }
            else
            {
                var signup = await client.SignUp(signUpData);
                // The username is cached whenever the call returns OK with a body, even if Success
                // is false. A non-OK status or a missing body leaves signedUp false with the fresh
                // validationResults.
                if (signup.Item1 == HttpStatusCode.OK && signup.Item2 != null)
                {
                    LocalCache.SetUsername(Model.Username);
                    signupResult = signup.Item2;
                    signedUp = signupResult.Success;
                    if (!signedUp)
                        validationResults = signup.Item2.ValidationResults;
                }
            }

            if (!signedUp)
            {
                // Each validation result contributes its Error text, in the order given.
                var errorlist = validationResults.Results.Select(val => val.Error).ToArray();
                Helpers.ShowErrors(mMTvMessage, false, errorlist);
                return;
            }

            // Only reached when SignUp returned Success true; the result is passed on for display.
            var nextfragment = SignUpFragmentFinal.NewInstance(signupResult);
            activity.SupportFragmentManager.AddOrReplaceFragment(Resource.Id.frame_container, nextfragment, "",
                Resource.Animation.slide_in_right, Resource.Animation.slide_out_left);
        }

        #endregion

        #region Validation

        private void GetFieldsValues()
        {
            // The username is trimmed and lower-cased, so " Ann.Lee " becomes "ann.lee". Passwords
            // are only trimmed.
            Model.Username = mTbUsername.Text.Trim().ToLower();
            Model.Password = mEtPassword.Text.Trim();
            Model.ConfirmPassword = mEtConfirmPass.Text.Trim();
        }

        #endregion

        public SignUpViewModel Model = new SignUpViewModel();
        private PasswordEditText mEtPassword;
        private PasswordEditText mEtConfirmPass;

        /// <summary>
        /// The model comes from page 1 through the Arguments.
        /// </summary>
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Without this key, Model stays a new SignUpViewModel with none of the page 1 data.
            var model = Arguments?.GetString("model");
            if (model != null)
                Model = JsonConvert.DeserializeObject<SignUpViewModel>(model);

            mTbUsername = view.FindViewById<EditText>(Resource.Id.tbUsername);
            mEtPassword = view.FindViewById<PasswordEditText>(Resource.Id.etPassword);
            mEtConfirmPass = view.FindViewById<PasswordEditText>(Resource.Id.etConfirmPassword);
            mBtnSignup = view.FindViewById<Button>(Resource.Id.btnSignUp);
            mTvSignIn = view.FindViewById<TextView>(Resource.Id.tvSignIn);
            mMTvMessage = view.FindViewById<TextView>(Resource.Id.tvMessages);

            mBtnSignup.Click += BtnSignup_Click;
            mTvSignIn.Click += TvSignIn_Click;
        }

        private void TvSignIn_Click(object sender, EventArgs e)
        {
            // Finishing the host activity leaves the sign-up flow behind once login is started.
            StartActivity(LoginActivity.NewIntent(Activity, LoginActivity.LoginProvider.Wellania));
            Activity.Finish();
        }
    }
}
