using Android.OS;
using Android.Views;
using Android.Widget;
using Google.Android.Material.Snackbar;
using Java.Lang;
using Firebase.Crashlytics;
using MPCrossPlatformHelpers;
using Newtonsoft.Json;
using mp.Libs;
using RalmeMex;
using System.Net;
using System.Threading.Tasks;
using System;

namespace mp.Fragments
{
    public partial class FeedbackFragment : BaseFragment
    {
        private const string TAG_MODEL = "model";

        private TextView _editTextName;
        private TextView _editTextPhone;
        private TextView _editTextEmail;
        private TextView _editTextMessage;
        private Spinner _spinnerLoc;
        private Spinner _spinnerFeedbackType;
        private TextView _textViewLocHint;
        private Button _buttonSend;
        private TextView _textViewFeedbackValidMsg;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View root = inflater.Inflate(Resource.Layout.feedback_fragment, container, false);
            return root;
        }

        private async void OnButtonSend(object sender, System.EventArgs e)
        {
            // Only required-field presence is checked before sending; format checks happen in
            // ValidateUserInput.
            if (ValidateRequiredFields())
            {
                var msg = CreateMessageObject();
                HttpStatusCode statusCode = await ClientFact.GetMunchiesClient().SubmitFeedback(msg);

                // Any status other than 200 OK is reported as a failed send.
                if (statusCode == System.Net.HttpStatusCode.OK)
                {
                    MPAnalyticsLogger.Instance.LogFeedback(msg.Message);

                    string s = StringHelper.Read(Resource.String.feedback_send_message_cmf);
                    Helpers.ShowDialog(this.Activity, null, s, DialogType.OK, (o, args)=> {
                        //nav cmf screen home
                        this.Activity.SupportFragmentManager.PopBackStack();
                    });
                }
                else
                {
                    string s = StringHelper.Read(Resource.String.feedback_send_message_failed);
                    Helpers.ShowDialog(this.Activity, null, s, DialogType.OK);
                }
            }
        }

        private bool ValidateRequiredFields()
        {
            // Each required-field message is appended in turn, so several missing fields show
            // together in one error view.
            string msg = "";

            if (string.IsNullOrEmpty(Model.Name))
            {
                msg += StringHelper.Read(Resource.String.Feedback_Name_Required);
            }

            if (string.IsNullOrEmpty(Model.PhoneNumber))
            {
                msg += StringHelper.Read(Resource.String.Feedback_Phone_Required);
            }

            if (string.IsNullOrEmpty(Model.Email))
            {
                msg += StringHelper.Read(Resource.String.Feedback_Email_Required);
            }

            if (msg.Length > 0)
            {
                // Trailing newlines are removed so the error view does not end with a blank line.
                msg = msg.TrimEnd('\n');
                _textViewFeedbackValidMsg.Text = msg;
                _textViewFeedbackValidMsg.Visibility = ViewStates.Visible;

                // Scrolls to the top so the error message at the top of the form is visible.
                View.ScrollTo(0, 0);

                return false;
            }

            _textViewFeedbackValidMsg.Visibility = ViewStates.Gone;
            return true;
        }

        private async Task<bool> ValidateUserInput()
        {
            string msg = "";

            if (string.IsNullOrEmpty(Model.Name))
            {
                msg += StringHelper.Read(Resource.String.Feedback_Name_Required);
            }

            UserDetailsBasic userDetailsBasic;
            HttpStatusCode processStatusCode;

            if (string.IsNullOrEmpty(Model.PhoneNumber))
            {
                msg += StringHelper.Read(Resource.String.Feedback_Phone_Required);
            }
            else
            {
                // Digits with no hyphen get one after the 3rd and after the 6th digit. For
                // example, 5551234567 becomes 555-123-4567. This assumes at least 6 characters,
                // since Insert(7) runs on the string that has already grown by one.
                if (!Model.PhoneNumber.Contains("-"))
                {
                    Model.PhoneNumber = Model.PhoneNumber.Insert(3, "-").Insert(7, "-");
                    _editTextPhone.Text = Model.PhoneNumber;

                    if (_editTextPhone.IsFocusable)
                    {
                        Android.Views.InputMethods.InputMethodManager inputManager = (Android.Views.InputMethods.InputMethodManager)Activity.GetSystemService(Android.Content.Context.InputMethodService);

                        // CurrentFocus is dereferenced without a null check, and the keyboard is
                        // hidden before focus is cleared.
                        inputManager?.HideSoftInputFromWindow(Activity.CurrentFocus.WindowToken, Android.Views.InputMethods.HideSoftInputFlags.None);
                        _editTextPhone.ClearFocus();
                    }
                }

                //test phone
                (processStatusCode, userDetailsBasic) = await ClientFact.GetMunchiesClient().GetUserWithPhoneNumber(Model.PhoneNumber);

                if (processStatusCode == HttpStatusCode.OK)
                {
                    Model.Name = userDetailsBasic.User.UserName;
                    Model.Email = userDetailsBasic.User.EmailAddress;
                    Model.LoyaltyNum = userDetailsBasic.Loyalty.LoyaltyNumber;

                    _editTextName.Text = Model.Name;
                    _editTextEmail.Text = Model.Email;
                }
            }

            if (string.IsNullOrEmpty(Model.Email))
            {
                msg += StringHelper.Read(Resource.String.Feedback_Email_Required);
            }
            else if (Model.Email.Length > 0 && !Model.Email.Contains("@"))
            {
                msg += StringHelper.Read(Resource.String.Feedback_Email_Not_Valid);
            }

            if (msg.Length > 0)
            {
                msg = msg.TrimEnd('\n');
                _textViewFeedbackValidMsg.Text = msg;
                _textViewFeedbackValidMsg.Visibility = ViewStates.Visible;

                View.ScrollTo(0, 0);

                return false;
            }
            else
            {
                _textViewFeedbackValidMsg.Visibility = ViewStates.Gone;
            }


            return true;
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            // The model is refreshed from the views before it is serialized, so unsent form input
            // survives a recreation.
            UpdateModel();
            SaveInstanceState(outState);
        }

        private void SaveInstanceState(Bundle outState)
        {
            if (outState != null)
            {
                //save other view props
                outState.PutString(TAG_MODEL, JsonConvert.SerializeObject(Model));
            }
        }

        public override async void OnTokenAcquired()
        {
            // The flag is checked again because it may have been cleared again before this
            // override ran.
            if (GetTokenAcquired())
            {
                //send mode back to server
                await UpdateViewModel();
                this.Activity.RunOnUiThread(() =>
                {
                    // The returned task is not awaited, so validation runs on the UI thread and
                    // its result is ignored.
                    ValidateUserInput();
                });
            }
        }

    }
}
