using System;
using System.Linq;
using System.Net;
using Android.Views;
using Android.Widget;
using Android.OS;
using mp.Helpers;
using mp.MP_Service;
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

        /// <summary>
        /// Returns without further action here when there is no connection, before any field is
        /// read.
        /// </summary>
        private async void BtnSignup_Click(object sender, EventArgs e)
        {
            var activity = (MainActivity)Activity;
            if (!IsOnline)
                return;

            GetFieldsValues();
            mMTvMessage.ClearMessages();
            // The password mismatch is checked locally, so no request is sent until both entries
            // agree.
            if (Model.Password != Model.ConfirmPassword)
            {
                mMTvMessage.ShowMessages(false, new string[] { StringLookup.GetString(5103) });
                return;
            }

            var signUpData = ServiceLocator.Formatter.Format(Model, 2);
            var validationResults = new ValidateResults();
            var signedUp = false;
            var client = ClientFact.CreateClient(AuthorizationProvider.Get(activity), 0, activity,
                ClientSettings.Get(activity));
            // The sign-up takes two server calls. SignUp runs only after ValidateSignUp returns OK
            // with Success true.
            var serviceResult = await client.ValidateSignUp(signUpData);
            var signupResult = new SignUpResult();
            // A non-OK status leaves a fresh ValidateResults, so the error list shows only
            // whatever that object holds by default.
            if (serviceResult.Item1 != HttpStatusCode.OK)
            {
                validationResults = new ValidateResults();
            }
            else if (!serviceResult.Item2.Success)
            {
                validationResults = serviceResult.Item2;
            }
            else
            {
                var signup = await client.SignUp(signUpData);
                if (signup.Item1 == HttpStatusCode.OK && signup.Item2 != null)
                {
                    // The username is remembered whenever SignUp returns OK with a body, even if
                    // Success is false.
                    RememberUsername(Model.Username);
                    signupResult = signup.Item2;
                    signedUp = signupResult.Success;
                    if (!signedUp)
                        validationResults = signup.Item2.ValidationResults;
                }
            }

            if (!signedUp)
            {
                var errorlist = validationResults.Results.Select(val => val.ToString()).ToArray();
                mMTvMessage.ShowMessages(false, errorlist);
                return;
            }

            // The final page is reached only when signedUp is true. It receives the server's
            // SignUpResult to choose between the approved and pending views.
            var nextfragment = SignUpFragmentFinal.NewInstance(signupResult);
            activity.SupportFragmentManager.AddOrReplaceFragment(Resource.Id.frame_container, nextfragment, "",
                Resource.Animation.slide_in_right, Resource.Animation.slide_out_left);
        }

        #endregion

        #region Validation

        private void GetFieldsValues()
        {
            // The username is trimmed and lowercased. Passwords are trimmed before the comparison,
            // so leading and trailing spaces never count towards a mismatch or reach the server.
            Model.Username = mTbUsername.Text.Trim().ToLower();
            Model.Password = GetEditTextString(mEtPassword).Trim();
            Model.ConfirmPassword = GetEditTextString(mEtConfirmPass).Trim();
        }

        #endregion
    }
}
