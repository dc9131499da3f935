/*
 * Lets the user set a new password using a reset token that is passed to NewInstance and kept
 * across recreation in the bundle. OnCreateView restores the token and starts init_UI, which asks
 * the server about the token and shows the invalid-link pane on NotFound. The request button
 * checks the two entries, sends token and password, and shows the success pane or an error line.
 * Cancel and login both open the login activity and finish this one.
 */
using System;
using System.Net;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using mp.Activities;
using mp.Controls;

namespace mp.Fragments {
    public partial class ResetPasswordFragment : BaseFragment {
        #region Constructors
        public ResetPasswordFragment() {
        }
        #endregion

        #region Fields
        /// <summary>
        /// Bundle key for the token, used for both the arguments and the saved instance state.
        /// </summary>
        public static string ARG_RESETTOKEN = "resettoken";
        Button buttonRequest;
        TextView textError;
        LinearLayout panelPasswordIsChanged;
        LinearLayout panelRequestSuccessful;
        LinearLayout panelLinkInvalid;
        Button buttonCancel;
        Button buttonLogin;
        string resetToken;
        #endregion

        #region Class Methods
        /// <summary>
        /// Builds a fresh bundle for Arguments so the token is there when the system recreates the
        /// fragment.
        /// </summary>
        public static ResetPasswordFragment NewInstance(string resettoken) {
            var frag = new ResetPasswordFragment();
            frag.resetToken = resettoken;

            var b = new Bundle();
            frag.SaveState(b);
            frag.Arguments = b;
            return frag;
        }

        public void SaveState(Bundle b) {
            if(b != null) {
                b.PutString(ARG_RESETTOKEN, resetToken);
            }
        }

        public void LoadState(Bundle b) {
            if(b != null) {
                resetToken = b.GetString(ARG_RESETTOKEN);
            }
        }
        #endregion

        #region Event Handlers
        public override void OnCreate(Bundle savedInstanceState) {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {
            // The token has to be loaded before init_UI, which sends it, and saved state wins over
            // the arguments. init_UI runs up to its first await here, before the view is inflated;
            // the panels it may show afterwards are looked up in OnViewCreated.
            LoadState(savedInstanceState ?? Arguments);
            init_UI();
            return inflater.Inflate(Resource.Layout.fragment_reset_password, container, false);
        }

        public override void OnSaveInstanceState(Bundle outState) {
            base.OnSaveInstanceState(outState);
            SaveState(outState);
        }

        void buttonCancel_Click(object sender, EventArgs e) {
            var intent = LoginActivity.NewIntent(Activity, LoginActivity.LoginProvider.Wellania);
            StartActivity(intent);
            // Finishing the host activity means going back from the login screen does not return
            // here.
            Activity.Finish();
        }

        async void buttonRequest_Click(object sender, EventArgs e) {
            // Returns without any message when offline; the spinner is shown only once both
            // entries have passed the checks.
            var activity = GetBaseActivity(); if(!IsOnline) return;

            hide_error();
            // The two entries are compared as typed. A blank entry is treated as "no password
            // entered".
            var password = password1.Text;
            if(string.IsNullOrWhiteSpace(password)) {
                show_error("Geben Sie ein Passwort ein.");
                return;
            }
            if(password != password2.Text) {
                show_error("Passwörter müssen übereinstimmen.");
                return;
            }
            activity.ShowSpinner(true);

            var client = ClientFact.FetchById(0, activity, ClientSettings.Get(activity));
            // The token restored in LoadState is sent together with the new password.
            var response = await client.ResetPassword(resetToken, password1.Text);

            activity.ShowSpinner(false);
            // Success needs both an HTTP 200 and a non-null body. After that, the result's Success
            // decides whether it is valid or is an error to show.
            if(response.Item1 == HttpStatusCode.OK && response.Item2 != null) {
                var result = response.Item2;
                if(result.Success) {
                    show_pane(ResetState.Success);
                }
                else {
                    // The server's own message is shown as given.
                    show_error(result.Error);
                }
            }
            else {
                show_error("Ungültige Serverantwort");
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Chooses which of the three panels show_pane leaves visible.
        /// </summary>
        enum ResetState {
            Form,
            InvalidToken,
            Success
        }

        /// <summary>
        /// The error line is hidden again by hide_error, which clears and collapses it at the start
        /// of each request.
        /// </summary>
        void show_error(string errorMessage) {
            textError.Text = errorMessage;
            textError.Visibility = ViewStates.Visible;
        }

        void hide_error() {
            textError.Text = "";
            textError.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// Declared async void, so OnCreateView does not wait for it. A NotFound status switches to
        /// the invalid-link pane, and any other status leaves the form as it is.
        /// </summary>
        async void init_UI() {
            var activity = GetBaseActivity(); if(!IsOnline) return;

            activity.ShowSpinner(true);

            var client = ClientFact.FetchById(0, activity, ClientSettings.Get(activity));
            var response = await client.GetByQuery(resetToken);

            activity.ShowSpinner(false);
            if(response.StatusCode == HttpStatusCode.NotFound) {
                show_pane(ResetState.InvalidToken);
            }
        }

        /// <summary>
        /// Passes true for the one panel that matches the state and false for the other two.
        /// </summary>
        void show_pane(ResetState visiblePane) {
            bool showRequest = visiblePane == ResetState.Form;
            bool showSuccess = visiblePane == ResetState.Success;
            bool showError = visiblePane == ResetState.InvalidToken;

            panelPasswordIsChanged.SetVisibleOrGone(showRequest);
            panelRequestSuccessful.SetVisibleOrGone(showSuccess);
            panelLinkInvalid.SetVisibleOrGone(showError);
        }
        #endregion

        PasswordEditText password1;
        PasswordEditText password2;

        public override void OnViewCreated(View view, Bundle savedInstanceState) {
            base.OnViewCreated(view, savedInstanceState);

            buttonRequest = view.FindViewById<Button>(Resource.Id.buttonRequest);
            textError = view.FindViewById<TextView>(Resource.Id.textError);
            panelPasswordIsChanged = view.FindViewById<LinearLayout>(Resource.Id.panelPasswordIsChanged);
            panelRequestSuccessful = view.FindViewById<LinearLayout>(Resource.Id.panelRequestSuccessful);
            panelLinkInvalid = view.FindViewById<LinearLayout>(Resource.Id.panelLinkInvalid);
            buttonCancel = view.FindViewById<Button>(Resource.Id.buttonCancel);
            buttonLogin = view.FindViewById<Button>(Resource.Id.buttonLogin);
            password1 = view.FindViewById<PasswordEditText>(Resource.Id.password1);
            password2 = view.FindViewById<PasswordEditText>(Resource.Id.password2);

            buttonRequest.Click += buttonRequest_Click;
            buttonCancel.Click += buttonCancel_Click;
            // Login and cancel share a handler, so both lead to the login screen.
            buttonLogin.Click += buttonCancel_Click;
        }
    }
}
