/*
 * Shows the outcome of a sign-up from a SignUpResult: either an approved success or a success
 * still awaiting approval. When Success is false, the views stay as inflated. NewInstance stores
 * the result in a field and also, as JSON under "result", in the Arguments bundle. OnViewCreated
 * reads it back from the saved state or Arguments before binding views, so a recreated fragment
 * shows the same outcome. The two buttons either go on to login or restart the sign-up at page 1.
 */
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using RalmeMex;
using Newtonsoft.Json;
using mp.Activities;

namespace mp.Fragments
{
    public partial class SignUpFragmentFinal:BaseFragment
    {
        private Button mBtnLogin;
        private Button mBtnTryagain;
        private SignUpResult mSignupresult;
        private ImageView mImvSuccess;
        private ImageView mImvWarning;
        private View mnotapprovedview;
        private View msuccessview;
        private TextView mtvNote;
        private const string resultkey = "result";


        public static SignUpFragmentFinal NewInstance(SignUpResult signupresult)
        {
            // The field is set before SavedInstanceState runs, because that method serializes the
            // field into the new bundle that becomes Arguments.
            var fragment = new SignUpFragmentFinal();
            fragment.mSignupresult = signupresult;
            var savedInstanceState = new Bundle();
            fragment.SavedInstanceState(savedInstanceState);
            fragment.Arguments = savedInstanceState;
            return fragment;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.signup_final, container, false);
            return view;
        }
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Saved state is preferred; on first display it is null and the Arguments filled by
            // NewInstance are used.
            var bundle=savedInstanceState ?? Arguments;
            RetrieveViewStateValues(bundle);

            mBtnLogin = view.FindViewById<Button>(Resource.Id.btnContinueLogin);
            mBtnLogin.Click+=BtnLogin_Click;

            mBtnTryagain = view.FindViewById<Button>(Resource.Id.btnTryAgain);
            mBtnTryagain.Click+=BtnTryagain_Click;

            mImvSuccess = view.FindViewById<ImageView>(Resource.Id.imvsuccessicon);
            mImvWarning = view.FindViewById<ImageView>(Resource.Id.imvWarningIcon);
            mtvNote = view.FindViewById<TextView>(Resource.Id.tvMessages);
            mnotapprovedview = view.FindViewById(Resource.Id.layoutNotApproved);
            msuccessview = view.FindViewById(Resource.Id.layoutsuccessmessage);

            updateview();

        }

        public  override void OnSaveInstanceState(Bundle outState)
        {
            // Writes the current result under the same key that RetrieveViewStateValues reads.
            SavedInstanceState(outState);
        }

        private void SavedInstanceState(Bundle bundle)
        {
            if (bundle != null)
            {
                bundle.PutString(resultkey, JsonConvert.SerializeObject(mSignupresult));
            }
        }

        private void RetrieveViewStateValues(Bundle bundle)
        {
            if (bundle != null)
            {
                try
                {
                    // Any exception while reading or deserializing is swallowed, which leaves
                    // mSignupresult as it was.
                    mSignupresult = JsonConvert.DeserializeObject<SignUpResult>(bundle.GetString(resultkey));
                }
                catch
                {

                }
            }
        }

        private void updateview()
        {
            // No view is changed when Success is false. Approved shows the success icon, success
            // layout and success note; not approved shows the warning icon, not-approved layout
            // and its note.
            if (mSignupresult.Success)
            {
                if (mSignupresult.IsApproved)
                {
                    mImvSuccess.Visibility=ViewStates.Visible;
                    mImvWarning.Visibility=ViewStates.Gone;
                    msuccessview.Visibility=ViewStates.Visible;
                    mnotapprovedview.Visibility=ViewStates.Gone;
                    mtvNote.Text=GetText(Resource.String.maincopysuccess);
                return;
                }
                mImvSuccess.Visibility=ViewStates.Gone;
                mImvWarning.Visibility=ViewStates.Visible;
                msuccessview.Visibility=ViewStates.Gone;
                mnotapprovedview.Visibility=ViewStates.Visible;
                mtvNote.Text=GetText(Resource.String.maincopyuccessnotapprove);
            }
        }

        private void BtnLogin_Click(object sender, System.EventArgs e)
        {
            // Finishing the activity drops the sign-up flow, so back does not return to this
            // result.
            StartActivity(LoginActivity.NewIntent(Activity, LoginActivity.LoginProvider.Wellania));
            Activity.Finish();
        }

        /// <summary>
        /// Starts the sign-up over from page 1.
        /// </summary>
        private void BtnTryagain_Click(object sender, System.EventArgs e)
        {
            // The new SignUpFragment has no Arguments, so it starts with an empty model. No
            // animations are passed, unlike the forward steps.
            Activity.SupportFragmentManager.AddOrReplaceFragment(Resource.Id.frame_container, new SignUpFragment(), "");
        }
    }
}
