/*
 * Feedback form screen: once the view exists it binds the form's text fields and hooks the send
 * button, and the first time the base class reports the token it fills in name and email from the
 * user details the server returns. A send copies the fields into Model, checks that name, phone
 * and email are filled, and submits a FeedbackRequest built from Model. Success logs the comments
 * and shows a dialog whose dismissal pops the back stack; any other status shows a failure dialog.
 * On save, Model is refreshed from the fields and written to the bundle as JSON.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Firebase.Crashlytics;
using Newtonsoft.Json;
using mp.Core.ViewModels;
using mp.Libs;
using RalmeMex;
using System.Net;
using System.Threading.Tasks;
using System;

namespace mp.Fragments
{
    public partial class FeedbackFragment : BaseFragment
    {
        /// <summary>
        /// Bundle key under which SaveInstanceState stores Model as JSON.
        /// </summary>
        private const string TAG_MODEL = "model";

        /// <summary>
        /// Set in OnViewCreated; UpdateModel, both validators and UpdateViewModel read or write
        /// these views.
        /// </summary>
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

        /// <summary>
        /// The form is copied into Model before validation, so the checks and the request see what
        /// is on screen at the moment of the click.
        /// </summary>
        private async void OnButtonSend(object sender, System.EventArgs e)
        {
            UpdateModel();
            if (ValidateRequiredFields())
            {
                var msg = CreateMessageObject();
                // The submit goes through the client fetched with id 0; only HttpStatusCode.OK
                // counts as success, and every other status shows the failure dialog.
                HttpStatusCode statusCode = await ClientFact.FetchById(0, RealHostActivity, ClientSettings.Get(Activity)).SubmitFeedback(msg);

                if (statusCode == System.Net.HttpStatusCode.OK)
                {
                    // Analytics get the comments text, and only for a successful send.
                    MPAnalyticsLogger.Instance.LogFeedback(msg.Comments);

                    string s = GetString(Resource.String.feedback_send_message_cmf);
                    // Dismissing the confirmation pops the host's back stack, which leaves this
                    // screen.
                    Helpers.ShowDialog(this.Activity, null, s, DialogType.OK, (o, args)=> {
                        //nav cmf screen home
                        this.Activity.SupportFragmentManager.PopBackStack();
                    });
                }
                else
                {
                    string s = GetString(Resource.String.feedback_send_message_failed);
                    Helpers.ShowDialog(this.Activity, null, s, DialogType.OK);
                }
            }
        }

        /// <summary>
        /// Checks only that name, phone and email are non-empty, appending one resource message for
        /// each missing field; for example, an empty name and an empty email give the name message
        /// followed by the email message. If any message was added, the error view shows the text
        /// and the method returns false; otherwise the view is hidden and it returns true.
        /// </summary>
        private bool ValidateRequiredFields()
        {
            string msg = "";

            if (string.IsNullOrEmpty(Model.Name))
            {
                msg += GetString(Resource.String.Feedback_Name_Required);
            }

            if (string.IsNullOrEmpty(Model.PhoneNumber))
            {
                msg += GetString(Resource.String.Feedback_Phone_Required);
            }

            if (string.IsNullOrEmpty(Model.Email))
            {
                msg += GetString(Resource.String.Feedback_Email_Required);
            }

            if (msg.Length > 0)
            {
                // Trailing newline characters are cut, so the joined text ends on its last
                // message.
                msg = msg.TrimEnd('\n');
                _textViewFeedbackValidMsg.Text = msg;
                _textViewFeedbackValidMsg.Visibility = ViewStates.Visible;

                // Returns the fragment's root view to its top-left scroll position.
                View.ScrollTo(0, 0);

                return false;
            }

            _textViewFeedbackValidMsg.Visibility = ViewStates.Gone;
            return true;
        }

        /// <summary>
        /// Fuller check run after the token arrives. Besides the empty checks, it adds dashes to a
        /// phone number that has none, and when a phone is present it refreshes name and email from
        /// the user details. It also requires the email to contain '@'. The refreshed values go
        /// into Model and the text views before the email check runs.
        /// </summary>
        private async Task<bool> ValidateUserInput()
        {
            string msg = "";

            if (string.IsNullOrEmpty(Model.Name))
            {
                msg += GetString(Resource.String.Feedback_Name_Required);
            }

            UserDetailsBasic userDetailsBasic;
            HttpStatusCode processStatusCode;

            if (string.IsNullOrEmpty(Model.PhoneNumber))
            {
                msg += GetString(Resource.String.Feedback_Phone_Required);
            }
            else
            {
                // A number with no dash gets one at index 3 and then one at index 7 of the already
                // extended string: 5551234567 becomes 555-1234567, then 555-123-4567.
                if (!Model.PhoneNumber.Contains("-"))
                {
                    Model.PhoneNumber = Model.PhoneNumber.Insert(3, "-").Insert(7, "-");
                    _editTextPhone.Text = Model.PhoneNumber;

                    // Hides the soft keyboard for the window of the currently focused view and
                    // takes focus off the phone field that was just rewritten.
                    if (_editTextPhone.IsFocusable)
                    {
                        Android.Views.InputMethods.InputMethodManager inputManager = (Android.Views.InputMethods.InputMethodManager)Activity.GetSystemService(Android.Content.Context.InputMethodService);

                        inputManager?.HideSoftInputFromWindow(Activity.CurrentFocus.WindowToken, Android.Views.InputMethods.HideSoftInputFlags.None);
                        _editTextPhone.ClearFocus();
                    }
                }

                //test phone
                (processStatusCode, userDetailsBasic) = await ClientFact.FetchByCode(AuthorizationProvider.Get(Activity), 0, RealHostActivity, ClientSettings.Get(Activity)).GetUserDetailsBasic();

                // Only on OK are the user's Username and Email copied in; any other status leaves
                // the form as it was, and the checks below run on that.
                if (processStatusCode == HttpStatusCode.OK)
                {
                    Model.Name = userDetailsBasic.Username;
                    Model.Email = userDetailsBasic.Email;

                    _editTextName.Text = Model.Name;
                    _editTextEmail.Text = Model.Email;
                }
            }

            if (string.IsNullOrEmpty(Model.Email))
            {
                msg += GetString(Resource.String.Feedback_Email_Required);
            }
            else if (Model.Email.Length > 0 && !Model.Email.Contains("@"))
            {
                msg += GetString(Resource.String.Feedback_Email_Not_Valid);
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

        /// <summary>
        /// The form is copied into Model before serializing, so unsent input goes into the bundle.
        /// </summary>
        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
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

        /// <summary>
        /// Reached through BaseFragment.DoAcquiredTokenOnce the first time the token is marked
        /// acquired; that call sets the flag before this runs. The user details fill name and
        /// email, and then ValidateUserInput runs on the UI thread.
        /// </summary>
        public override async void OnTokenAcquired()
        {
            if (GetTokenAcquired())
            {
                //send mode back to server
                await UpdateViewModel();
                this.Activity.RunOnUiThread(() =>
                {
                    ValidateUserInput();
                });
            }
        }

        /// <summary>
        /// Form state: UpdateModel copies the text fields in, the user-details calls fill name and
        /// email, and CreateMessageObject reads from it.
        /// </summary>
        private FeedbackViewModel Model = new FeedbackViewModel();

        /// <summary>
        /// The base call runs first and restores the base state from the bundle or the arguments;
        /// then the form views are found in the inflated feedback layout and the send button is
        /// hooked.
        /// </summary>
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            _editTextName = view.FindViewById<TextView>(Resource.Id.editTextName);
            _editTextPhone = view.FindViewById<TextView>(Resource.Id.editTextPhone);
            _editTextEmail = view.FindViewById<TextView>(Resource.Id.editTextEmail);
            _editTextMessage = view.FindViewById<TextView>(Resource.Id.editTextMessage);
            _spinnerLoc = view.FindViewById<Spinner>(Resource.Id.spinnerLoc);
            _spinnerFeedbackType = view.FindViewById<Spinner>(Resource.Id.spinnerFeedbackType);
            _textViewLocHint = view.FindViewById<TextView>(Resource.Id.textViewLocHint);
            _buttonSend = view.FindViewById<Button>(Resource.Id.buttonSend);
            _textViewFeedbackValidMsg = view.FindViewById<TextView>(Resource.Id.textViewFeedbackValidMsg);

            _buttonSend.Click += OnButtonSend;
        }

        /// <summary>
        /// The request for what the form holds.
        /// </summary>
        private FeedbackRequest CreateMessageObject()
        {
            // Username, Subject, Type and ItemID are taken from Model as they stand, since
            // UpdateModel does not set them; the number in Model.Type becomes the EFeedbackType
            // with that value.
            return new FeedbackRequest
            {
                Name = Model.Name,
                Email = Model.Email,
                Username = Model.Username,
                Subject = Model.Subject,
                Comments = Model.Comments,
                FeedbackType = (EFeedbackType)Model.Type,
                ItemID = Model.ItemID,
            };
        }

        /// <summary>
        /// Copies the form's fields into the model.
        /// </summary>
        private void UpdateModel()
        {
            // Text is copied as it stands; an empty field is then caught by the validators'
            // IsNullOrEmpty checks.
            Model.Name = _editTextName.Text;
            Model.PhoneNumber = _editTextPhone.Text;
            Model.Email = _editTextEmail.Text;
            Model.Comments = _editTextMessage.Text;
        }

        /// <summary>
        /// Fills the form with the signed-in user's name and email.
        /// </summary>
        private async Task UpdateViewModel()
        {
            // Here the name comes from user.Name, whereas ValidateUserInput takes Username;
            // nothing changes unless the status is OK and a user came back.
            var (status, user) = await ClientFact.FetchByCode(AuthorizationProvider.Get(Activity), 0, RealHostActivity, ClientSettings.Get(Activity)).GetUserDetailsBasic();
            if (status == HttpStatusCode.OK && user != null)
            {
                Model.Name = user.Name;
                Model.Email = user.Email;
                _editTextName.Text = Model.Name;
                _editTextEmail.Text = Model.Email;
            }
        }

    }
}
