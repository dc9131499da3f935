namespace mp.Fragments
{
    using System;
    using System.Net;

    using Android.Content;
    using Android.OS;
    using Android.Runtime;
    using Android.Views;
    using Android.Widget;

    using AndroidX.Fragment.App;

    using RalmeMex;

    /// <summary>
    /// Forgot Password Fragment.
    /// </summary>
    public class ForgotPasswordFragment : BaseFragment
    {
        /// <summary>
        /// The edt email address.
        /// </summary>
        private EditText edtEmailAddress;

        /// <summary>
        /// The reset password.
        /// </summary>
        private Button btnResetPassword;

        /// <summary>
        /// The txt message.
        /// </summary>
        private TextView txtMessage;

        /// <summary>
        /// The current ui state.
        /// </summary>
        private RecoveryPanel currentUIState;

        /// <summary>
        /// The content.
        /// </summary>
        private LinearLayout content;

        /// <summary>
        /// The footer.
        /// </summary>
        private LinearLayout footer;

        /// <summary>
        /// Current UI State of the screen.
        /// </summary>
        private enum RecoveryPanel
        {
            /// <summary>
            /// The form state.
            /// </summary>
            Form,

            /// <summary>
            /// The confirmation state.
            /// </summary>
            Confirmation,
        }

        /// <summary>
        ///  Instantiate the fragment.
        /// </summary>
        /// <returns>Fragment.</returns>
        public static ForgotPasswordFragment NewInstance()
        {
            return new ForgotPasswordFragment();
        }

        /// <inheritdoc/>
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        /// <inheritdoc/>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View llView = inflater.Inflate(Resource.Layout.fragment_forgotpassword, container, false);
            return llView;
        }

        /// <inheritdoc/>
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            // Initialize page elements
            this.edtEmailAddress = view.FindViewById<EditText>(Resource.Id.edtEmailAddress);
            this.btnResetPassword = view.FindViewById<Button>(Resource.Id.btnResetPassword);
            this.txtMessage = view.FindViewById<TextView>(Resource.Id.txtMessage);
            this.content = view.FindViewById<LinearLayout>(Resource.Id.layoutContent);
            this.footer = view.FindViewById<LinearLayout>(Resource.Id.layoutFooter);

            // Subscribe to clicks.
            this.btnResetPassword.Click += this.BtnResetPassword_Click;

            // Load the state, with the defaults.
            this.currentUIState = RecoveryPanel.Form;
            this.ApplyState(this.currentUIState);
        }

        /// <summary>
        /// Handle the forgot password button event.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event parameters.</param>
        private async void BtnResetPassword_Click(object sender, EventArgs e)
        {
            // Nothing runs unless the base-class prerequisite check passes, so a failed check
            // leaves the form exactly as it was, with no message shown.
            if (this.ValidatePrereqs())
            {
                string emailAddress = this.edtEmailAddress.Text;

                // Clear previous errors
                this.txtMessage.Visibility = ViewStates.Gone;

                // Basic Text Validation:
                if (string.IsNullOrWhiteSpace(emailAddress) || !StringManipulationEx.StringManipulation.IsValidEmail(emailAddress))
                {
                    this.txtMessage.Text = Resources.GetString(Resource.String.forgotpassworderrorinvalidemail);
                    this.txtMessage.Visibility = ViewStates.Visible;
                    return;
                }

                // The spinner stays on for the whole request and is turned off below on both the
                // success and the failure path. An exception thrown from the await would skip that
                // call and leave it showing.
                this.ShowSpinner(true);
                ApiClient2 client = this.ClientFact.FetchById(0, this.RealHostActivity);

                // Only HttpStatusCode.OK counts as sent. Any other status, including other 2xx
                // codes, shows the generic error and keeps the form open.
                HttpStatusCode result = await client.SendAccountRecoveryEmail(emailAddress, EAccountRecoveryEmailType.Password);

                if (result == HttpStatusCode.OK)
                {
                    this.ApplyState(RecoveryPanel.Confirmation);
                }
                else
                {
                    this.txtMessage.Text = Resources.GetString(Resource.String.forgotpassworderrorgeneric);
                    this.txtMessage.Visibility = ViewStates.Visible;
                }

                this.ShowSpinner(false);
            }
        }

        /// <summary>
        /// Apply a state to the UI.
        /// </summary>
        /// <param name="llState">New State.</param>
        private void ApplyState(RecoveryPanel llState)
        {
            // Exactly one flag is set for each known state, so the content and footer panels are
            // never visible together. An unlisted enum value would hide both.
            bool formState = false;
            bool confirmationState = false;

            switch (llState)
            {
                case RecoveryPanel.Form:
                    formState = true;
                    break;
                // The confirmation state shows the footer panel and hides the form content.
                case RecoveryPanel.Confirmation:
                    confirmationState = true;
                    break;
            }

            this.content.SetVisibleOrGone(formState);
            this.footer.SetVisibleOrGone(confirmationState);
        }
    }
}
