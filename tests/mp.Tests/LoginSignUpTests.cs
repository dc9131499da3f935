/*
 * Drives the login, sign-up, password-recovery, account-activation and account-manager flows
 * through AndroidHost, which runs UI actions via Act, tracks the current activity, toasts and
 * recorded exceptions, and dumps the screen. Most tests open the login from the drawer of a
 * started main activity, or launch an activity directly after App.Start. They then type into
 * fields and click views by resource id. A step counts as having reached a method when that
 * method's name appears in the last recorded exception or in the screen dump. Comparing
 * AndroidHost.Exceptions.Count before and after a click shows that a local check stopped it
 * without any call.
 */
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using mp.Activities;
using mp.Controls;
using mp.Fragments;
using Xunit;

namespace mp.Tests
{
    public class LoginSignUpTests
    {
        /// <summary>
        /// Taps the drawer's login item on the main activity. The tap must succeed and the new
        /// current activity must be a LoginActivity, which is returned for the test to drive.
        /// </summary>
        static LoginActivity Login()
        {
            var main = App.Main();
            Assert.True(App.TapDrawerItem(main, Resource.Id.nav_login));
            return Assert.IsType<LoginActivity>(AndroidHost.CurrentActivity);
        }

        /// <summary>
        /// Clicks and text changes go through AndroidHost.Act, as every UI action here does, so the
        /// handlers they set off have run before the next assertion reads the screen or the
        /// exception list.
        /// </summary>
        static void Click(Activity a, int id) => AndroidHost.Act(() => a.FindViewById<View>(id).PerformClick());

        static void Type(Activity a, int id, string text) => AndroidHost.Act(() => a.FindViewById<EditText>(id).Text = text);

        /// <summary>
        /// Password fields are looked up as PasswordEditText, not EditText, so this helper works
        /// only on views of that control type.
        /// </summary>
        static void TypePassword(Activity a, int id, string text) => AndroidHost.Act(() => a.FindViewById<PasswordEditText>(id).Text = text);

        [Fact]
        public void LoginWithUsernameAndPasswordReachesRequestPasswordToken()
        {
            var login = Login();
            Type(login, Resource.Id.etUsername, "Anna");
            TypePassword(login, Resource.Id.etPassword, "secret");
            Click(login, Resource.Id.btnLogin);
            // The login click ends in a recorded exception. The dump must name both OnLoginClick
            // and TokenClient.RequestPasswordToken, which shows that the click got as far as the
            // token request.
            App.AssertHiddenString(AndroidHost.Exceptions.Last());
            var screen = AndroidHost.DumpScreen();
            Assert.Contains("TokenClient.RequestPasswordToken", screen);
            Assert.Contains("LoginActivity.OnLoginClick", screen);
        }

        [Fact]
        public void FacebookAndGoogleAnswerCancelledAndTheScreenSaysSo()
        {
            var login = Login();
            // Facebook's cancel is handled on the login itself: it stays the current activity and
            // a toast reports the cancel, with no exception checked.
            Click(login, Resource.Id.btnFacebook);
            Assert.Same(login, AndroidHost.CurrentActivity);
            Assert.Contains("Facebook login was cancelled", AndroidHost.Toasts);

            // A cancelled Google sign-in is not among the allowed errors: it is reported and shown.
            Click(login, Resource.Id.btnGoogle);
            Assert.Same(login, AndroidHost.CurrentActivity);
            App.AssertHiddenString(AndroidHost.Exceptions.Last());
            Assert.Contains("LoginActivity.HandleGoogleSignInResult", AndroidHost.DumpScreen());
        }

        [Fact]
        public void AUsernameHandedToTheLoginIsFilledInAndItsForgetButtonAsksForTheSavedUser()
        {
            App.Start();
            // NewIntent carries the provider and a username. Launching with it fills in the
            // username field and shows the forget-user button.
            var login = AndroidHost.Launch<LoginActivity>(LoginActivity.NewIntent(AndroidHost.Application, LoginActivity.LoginProvider.Wellania, "anna"));
            Assert.Equal("anna", login.FindViewById<EditText>(Resource.Id.etUsername).Text);
            Assert.Equal(ViewStates.Visible, login.FindViewById<View>(Resource.Id.btnForgetUser).Visibility);
            Click(login, Resource.Id.btnForgetUser);
            // Forgetting the user ends in an exception raised under OnForgetUserClick.
            App.AssertHiddenString(AndroidHost.Exceptions.Last());
            Assert.Contains("LoginActivity.OnForgetUserClick", AndroidHost.DumpScreen());
        }

        [Fact]
        public void SignUpPage2WithMatchingPasswordsGoesOnToTheClientsToken()
        {
            var login = Login();
            // The sign-up button replaces the login: SignUpActivity becomes current and the login
            // is finishing.
            Click(login, Resource.Id.btnSignUp);
            var signUp = Assert.IsType<SignUpActivity>(AndroidHost.CurrentActivity);
            Assert.True(login.IsFinishing);
            Type(signUp, Resource.Id.tbFullName, "Anna Muster");
            Type(signUp, Resource.Id.tbEmail, "anna@example.com");
            // Next puts page 2 into frame_container, and its model must already hold the e-mail
            // typed on page 1, so page-1 input reaches page 2 through the model.
            Click(signUp, Resource.Id.bNext);
            var page2 = Assert.IsType<SignUpFragmentPage2>(signUp.SupportFragmentManager.FindFragmentById(Resource.Id.frame_container));
            Assert.Equal("anna@example.com", page2.Model.Email);
            Type(signUp, Resource.Id.tbUsername, "Anna");
            TypePassword(signUp, Resource.Id.etPassword, "secret");
            TypePassword(signUp, Resource.Id.etConfirmPassword, "secret");
            // With equal passwords the click gets past the match check, and the dump shows
            // AuthorizationProvider.Get reached from BtnSignup_Click.
            Click(signUp, Resource.Id.btnSignUp);
            App.AssertHiddenString(AndroidHost.Exceptions.Last());
            var screen = AndroidHost.DumpScreen();
            Assert.Contains("AuthorizationProvider.Get", screen);
            Assert.Contains("SignUpFragmentPage2.BtnSignup_Click", screen);
        }

        [Fact]
        public void ForgotPasswordChecksTheEmailBeforeSending()
        {
            var login = Login();
            Click(login, Resource.Id.tvForgotPassword);
            Assert.IsType<ForgotPasswordFragment>(login.SupportFragmentManager.FindFragmentById(Resource.Id.frame_container));
            // The count taken here shows that a malformed address is rejected on the spot: the
            // message view shows the error text and no new exception is recorded.
            int before = AndroidHost.Exceptions.Count;
            Type(login, Resource.Id.edtEmailAddress, "not an email");
            Click(login, Resource.Id.btnResetPassword);
            var message = login.FindViewById<TextView>(Resource.Id.txtMessage);
            Assert.Equal(ViewStates.Visible, message.Visibility);
            Assert.Equal("Please enter a valid e-mail address.", message.Text);
            Assert.Equal(before, AndroidHost.Exceptions.Count);

            // A well-formed address passes the check, and the reset goes on to
            // SendAccountRecoveryEmail.
            Type(login, Resource.Id.edtEmailAddress, "anna@example.com");
            Click(login, Resource.Id.btnResetPassword);
            App.AssertHiddenString(AndroidHost.Exceptions.Last());
            Assert.Contains("ApiClient2.SendAccountRecoveryEmail", AndroidHost.DumpScreen());
        }

        [Fact]
        public void ChangePasswordFromTheDrawerSendsTheRecoveryEmail()
        {
            var main = App.Main();
            // The change-password drawer item shows the same ForgotPasswordFragment inside the
            // main activity's frame_container, so the same reset handler serves both entry points.
            Assert.True(App.TapDrawerItem(main, Resource.Id.nav_change_password));
            Assert.IsType<ForgotPasswordFragment>(main.SupportFragmentManager.FindFragmentById(Resource.Id.frame_container));
            Type(main, Resource.Id.edtEmailAddress, "anna@example.com");
            Click(main, Resource.Id.btnResetPassword);
            App.AssertHiddenString(AndroidHost.Exceptions.Last());
            Assert.Contains("ForgotPasswordFragment.BtnResetPassword_Click", AndroidHost.DumpScreen());
        }

        [Fact]
        public void AResetLinkOpensTheResetScreenWhichSendsTheMatchingPasswordAndCancelLeavesTheMainScreen()
        {
            var main = App.Main();
            // Starting a view intent for a reset link opens ResetPasswordActivity. It hosts
            // ResetPasswordFragment in the content view, with the link's token query value as
            // ARG_RESETTOKEN, for example t1 from token=t1. Opening it already calls GetByQuery.
            var link = new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://example.org/forgot/reset?token=t1"));
            AndroidHost.Act(() => main.StartActivity(link));
            var reset = Assert.IsType<ResetPasswordActivity>(AndroidHost.CurrentActivity);
            var screen = Assert.IsType<ResetPasswordFragment>(reset.SupportFragmentManager.FindFragmentById(Android.Resource.Id.Content));
            Assert.Equal("t1", screen.Arguments.GetString(ResetPasswordFragment.ARG_RESETTOKEN));
            Assert.Contains("ApiClient2.GetByQuery", AndroidHost.DumpScreen());

            // Mismatched passwords stop at the screen's own check: the error text is set, no call
            // is made, and the exception count stays the same.
            int before = AndroidHost.Exceptions.Count;
            TypePassword(reset, Resource.Id.password1, "secret");
            TypePassword(reset, Resource.Id.password2, "other");
            Click(reset, Resource.Id.buttonRequest);
            Assert.Equal("Passwörter müssen übereinstimmen.", reset.FindViewById<TextView>(Resource.Id.textError).Text);
            Assert.Equal(before, AndroidHost.Exceptions.Count);

            TypePassword(reset, Resource.Id.password2, "secret");
            Click(reset, Resource.Id.buttonRequest);
            App.AssertHiddenString(AndroidHost.Exceptions.Last());
            Assert.Contains("ApiClient2.ResetPassword", AndroidHost.DumpScreen());

            // Cancel finishes only the reset activity, and the main activity beneath it keeps
            // running.
            Click(reset, Resource.Id.buttonCancel);
            Assert.True(reset.IsFinishing);
            Assert.False(main.IsFinishing);
        }

        [Fact]
        public void AnActivationLinkIsParsedAndSentToActivateAccount()
        {
            App.Start();
            // The host is read from ActivateAccountActivity's own intent filter, so the link
            // matches whatever host it declares. A wildcard is turned into www to give a concrete
            // host.
            var host = typeof(ActivateAccountActivity).GetCustomAttribute<IntentFilterAttribute>().DataHosts[0].Replace("*", "www");
            // The password query value is URL-encoded: %26 decodes to &, + to a space and %25 to
            // %, so p%26w+1%25 must arrive as p&w 1%.
            var link = new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://" + host + "/activateaccount?username=anna&password=p%26w+1%25&token=t1"));
            var activity = AndroidHost.Launch<ActivateAccountActivity>(link);
            // Pump runs pending work so that the activation started by the launch gets as far as
            // its call.
            AndroidHost.Pump();
            App.AssertHiddenString(AndroidHost.Exceptions.Last());
            var screen = AndroidHost.DumpScreen();
            Assert.Contains("MarketplaceApiClient.ActivateAccount", screen);
            Assert.Contains("ActivateAccountActivity.ActivateAsync", screen);
            // The private _Password field is read by reflection to confirm how the query value was
            // decoded.
            Assert.Equal("p&w 1%", typeof(ActivateAccountActivity).GetField("_Password", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(activity));
        }

        [Fact]
        public void SettingsAddAccountOpensTheLoginThroughTheAuthenticatorServiceWhichThenAnswersAStoredToken()
        {
            App.Start();
            var context = AndroidHost.Application;
            var type = mp.Libs.AccountHelper.GetAccountType(context);
            // Adding an account of the app's account type through the host opens the login,
            // flagged as adding a new account.
            AndroidHost.AddAccount(type, "full");
            var add = Assert.IsType<LoginActivity>(AndroidHost.CurrentActivity);
            Assert.True(add.Intent.GetBooleanExtra(LoginActivity.ARG_IS_ADDING_NEW_ACCOUNT, false));

            var account = new Android.Accounts.Account("anna", type);
            // With no stored account or token, the token request answers with no token.
            var asked = AndroidHost.GetAuthToken(account, "full");
            Assert.Null(asked.GetString(Android.Accounts.AccountManager.KeyAuthtoken));
            // Its login intent names the account and goes to the open login (single task), whose Intent stays the one that started it.
            Assert.Equal("anna", ((Intent)asked.GetParcelable(Android.Accounts.AccountManager.KeyIntent)).GetStringExtra(LoginActivity.ARG_USERNAME));
            Assert.Same(add, AndroidHost.CurrentActivity);

            var am = Android.Accounts.AccountManager.Get(context);
            // Once the account exists with a token stored under the app's token type, the same
            // request answers with that token and no intent.
            am.AddAccountExplicitly(account, "pw", null);
            am.SetAuthToken(account, mp.Libs.AccountHelper.GetAuthTokenType(context), "t1");
            var answer = AndroidHost.GetAuthToken(account, "full");
            Assert.Equal("t1", answer.GetString(Android.Accounts.AccountManager.KeyAuthtoken));
            Assert.Null(answer.GetParcelable(Android.Accounts.AccountManager.KeyIntent));
        }

        // The header's account fields come from the server's account summary, asked for once the
        // sign-in is saved; the login's token answer comes from a hidden address, so the test goes
        // on from the login's own redirect.
        [Fact]
        public void AfterASignInTheRedirectAsksTheServerForTheAccountTheDrawerShows()
        {
            var login = Login();
            // RedirectAsync is private, so it is found by reflection and invoked inside Act. Its
            // task is awaited outside Act, and it must fault with an exception that passes through
            // MPHelpers.RunPostLoginTasks while the login stays current.
            var redirect = typeof(LoginActivity).GetMethod("RedirectAsync", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            System.Threading.Tasks.Task task = null;
            AndroidHost.Act(() => task = (System.Threading.Tasks.Task)redirect.Invoke(login, null));
            var e = Assert.ThrowsAny<System.Exception>(() => task.GetAwaiter().GetResult());
            App.AssertHiddenString(e);
            Assert.Contains("MPHelpers.RunPostLoginTasks", e.ToString());
            Assert.Same(login, AndroidHost.CurrentActivity);

            // A saved sign-in redirects through the retry, whose last failure is not lost.
            int before = AndroidHost.Exceptions.Count;
            // CompleteLogin is invoked the same way. Exactly one new exception must be recorded,
            // and it comes from RunPostLoginTasks, so the retry's final failure is reported once.
            AndroidHost.Act(() => typeof(LoginActivity).GetMethod("CompleteLogin", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(login, null));
            Assert.Equal(before + 1, AndroidHost.Exceptions.Count);
            Assert.Contains("MPHelpers.RunPostLoginTasks", AndroidHost.Exceptions.Last().ToString());
        }
    }
}
