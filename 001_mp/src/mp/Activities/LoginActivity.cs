/*
 * Runs the login screen, which signs a user in with a username and password or with a Facebook or
 * Google account. The password path calls OnLoginClick, which requests a token and then either
 * fetches the user profile or saves the account. The Facebook path goes through callbackManager
 * and FacebookLoginCallback, and the Google path through OnActivityResult. Both third-party paths
 * meet in CheckIfCanProcessToken and ProcessThirdPartyToken. When the server matches several
 * accounts, the user picks one and the AccountPicked event resends the token with that username.
 * Model holds the shared state, is saved as JSON across recreation, and the LoggedIn event ends
 * every path in RedirectAsync.
 */
using System;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Accounts;
using Android.Content;
using Android.Gms.Auth.Api.SignIn;
using Android.Gms.Common.Apis;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using RalmeMex;
using Newtonsoft.Json;
using Xamarin.Facebook;
using Xamarin.Facebook.Login;
using GoogleSignInOptions = Android.Gms.Auth.Api.SignIn.GoogleSignInOptions;
using Firebase.Crashlytics;
using mp.Controls;
using mp.Core.ViewModels;
using mp.Fragments;
using mp.Libs;

namespace mp.Activities
{
	[Activity(Label = "@string/title_login", Theme = "@style/MyTheme", LaunchMode = Android.Content.PM.LaunchMode.SingleTask)]
	public partial class LoginActivity : BaseAuthActivity
	{
		/// <summary>
		/// Keys for intent extras and saved state. OnCreate reads the username, account type and
		/// auth type extras, and ARG_MODEL names the saved JSON of Model.
		/// </summary>
		public const string ARG_USERNAME = "username";
		public const string ARG_ACCOUNT_TYPE = "accounttype";
		public const string ARG_AUTH_TYPE = "authtype";
		public const string ARG_IS_ADDING_NEW_ACCOUNT = "isadding";
		public const string ARG_USER_PASSWORD = "password";
		public const string ARG_REDIRECT_INTENT = "redirectintent";
		public const string ARG_MODEL = "model";

		public const string I_PROVIDER = "provider";
		/// <summary>
		/// NewIntent stores these as ints under I_PROVIDER, so renumbering them changes what an
		/// existing intent means.
		/// </summary>
		public enum LoginProvider
		{
			Wellania = 0,
			Facebook = 1,
			Google = 2
		}

		/// <summary>
		/// Google sign-in status codes that are not reported to Crashlytics. OnCreate fills this
		/// with NetworkError only.
		/// </summary>
		public int[] GoogleSignInAllowedErrors;

		private Button loginButton;
		private Button facebookButton;
		private Button googleButton;
		private Button signUpButton;
		private EditText usernameEditText;
		private TextView infoTextView;
		private TextView errorTextView;
		private AccountManager accountManager;
		private ICallbackManager callbackManager;
		private GoogleSignInClient googleSignInClient;
		private ImageView forgetUserButton;

		public Intent RedirectIntent;
		/// <summary>
		/// Request code for the Google sign-in intent; OnActivityResult matches it only after the
		/// Facebook callback manager declines the result.
		/// </summary>
		public const int REQ_GOOGLESIGNIN = 1;
		private string username;
		private string accountType;
		private string authType;
		/// <summary>
		/// Opened in OnCreate and disposed in OnDestroy.
		/// </summary>
		private Autofac.ILifetimeScope lifetimeScope;

		protected override void OnDestroy()
		{
			base.OnDestroy();
			lifetimeScope.Dispose();
		}


		/// <summary>
		/// For example, NewIntent(ctx, LoginProvider.Google, "anna") yields extras provider=2 and
		/// username="anna".
		/// </summary>
		public static Intent NewIntent(Context context, LoginProvider provider, string username = "")
		{
			var i = new Intent(context, typeof(LoginActivity));
			i.PutExtra(I_PROVIDER, (int)provider);
			i.PutExtra(ARG_USERNAME, username);
			return i;
		}

		public void ShowForgetUserBtn(bool show)
		{
			forgetUserButton.Visibility = (show) ? ViewStates.Visible : ViewStates.Gone;
		}

		/// <summary>
		/// UsernameTextWatcher calls this on every edit. It only ever hides the forget button, once
		/// the field holds any text.
		/// </summary>
		public void UsernameChanged()
		{
			if (usernameEditText.Text.Length > 0)
			{
				ShowForgetUserBtn(false);
			}
		}

		/// <summary>
		/// If the field still shows the cached last username, the click clears the field and shows
		/// a toast. Otherwise it hides the button and opens the keyboard.
		/// </summary>
		private void OnForgetUserClick(object sender, EventArgs e)
		{
			var lastSharedUser = LocalCache.GetUsername();
			if (lastSharedUser.Length > 0 && usernameEditText.Text == lastSharedUser)
			{
				usernameEditText.Text = "";
				ToastHelper.ShowToast(this, Resources.GetString(Resource.String.selecta_utent));
				return;
			}
			ShowForgetUserBtn(false);
			MPHelpers.ShowKeyboard();
		}

		protected override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);
			SaveModel(outState);
		}

		/// <summary>
		/// The "model" key equals ARG_MODEL, which lets OnCreate restore Model after recreation. A
		/// null bundle is skipped.
		/// </summary>
		private void SaveModel(Bundle bundle)
		{
			if (bundle != null)
			{
				bundle.PutString("model", JsonConvert.SerializeObject(Model));
			}
		}

		private void OnHomeClick(object sender, EventArgs e)
		{
			var intent = ResetNavigation.NewIntent(this);
			StartActivity(intent);
			Finish();
		}

		private void OnFacebookClick(object sender, EventArgs e)
		{
			StartFacebookLogin();
		}

		private void OnGoogleClick(object sender, EventArgs e)
		{
			StartGoogleLogin();
		}


		/// <summary>
		/// Logging out first drops any current Facebook session, so the read-permission login
		/// starts fresh.
		/// </summary>
		private void StartFacebookLogin()
		{
			LoginManager.Instance.LogOut();
			LoginManager.Instance.LogInWithReadPermissions(this, new string[] { "email", "public_profile" });
		}

		/// <summary>
		/// Signing out first clears the cached Google account, so the sign-in intent asks for an
		/// account instead of silently reusing the last one.
		/// </summary>
		private void StartGoogleLogin()
		{
			googleSignInClient.SignOut();
			var intent = googleSignInClient.SignInIntent;
			StartActivityForResult(intent, REQ_GOOGLESIGNIN);
		}

		private void OnSignUpClick(object sender, EventArgs e)
		{
			// Finish does not end this method, so SignUpActivity still starts, and the login
			// screen leaves the back stack.
			Finish();

			Intent intent = new Intent(this, typeof(SignUpActivity));
			StartActivity(intent);
		}

		/// <summary>
		/// The username is lowercased and trimmed while the password is sent as typed; for example,
		/// " Mario " becomes "mario". The Secure flag keeps the window out of screenshots while
		/// credentials are on screen.
		/// </summary>
		private async void OnLoginClick(object sender, EventArgs e)
		{
			string username = usernameEditText.Text.ToLower().Trim();
			string password = passwordInput.Text;
			Window.AddFlags(WindowManagerFlags.Secure);
			EnableButtons(false);
			ShowSpinner(true);
			var tokenClient = Factory.FetchFiltered("", 0, null, CancellationToken.None);
			var httpresponse = await tokenClient.RequestPasswordToken(username, password, Model.AuthTokenType);
			var status = httpresponse.Item1;
			var tokenResponse = httpresponse.Item2;
			ShowSpinner(false);
			EnableButtons(true);
			// If connectivity is gone when the request completes, the method returns once the
			// spinner is hidden and the buttons are re-enabled.
			if (!IsNetworkConnected())
				return;
			// An OK status can still carry Error or Error_description, which is shown instead of
			// completing the login.
			if (status == HttpStatusCode.OK)
			{
				if (!string.IsNullOrEmpty(tokenResponse.Error) || !string.IsNullOrEmpty(tokenResponse.Error_description))
					ShowTokenError(tokenResponse);
				else
				{
					LocalCache.SetUsername(username);
					// A response that marks account creation goes on to fetch the profile, passing
					// the password along. Otherwise the account is saved directly with an empty
					// profile-picture URL.
					if (MPHelpers.IsCreatingAccount(tokenResponse))
					{
						await FetchUserProfile(tokenResponse.Access_token, tokenResponse.Username, password);
					}
					else
					{
						SaveThings(tokenResponse.Identity, tokenResponse.Username, password, tokenResponse.OwnerId, tokenResponse.OwnerUsername, tokenResponse.Access_token, tokenResponse.Refresh_token, "");
					}
				}
			}
			else if (tokenResponse != null)
			{
				// For a non-OK status with a body, an ERR_001 error shows the server's own
				// description. Any other error shows the generic wrong-credentials text.
				if (tokenResponse.Error == "ERR_001")
					ShowError(tokenResponse.Error_description);
				else
				{
					ShowError(Resources.GetString(Resource.String.wrong_credentials));
				}
			}
			else if (status == HttpStatusCode.ServiceUnavailable)
			{
				// With no body, a 503 shows a connection message and every other status shows a
				// generic error.
				ShowError(Resources.GetString(Resource.String.connecting_server_error));
			}
			else ShowError(Resources.GetString(Resource.String.unexpectected_error_logging_in));
		}

		private void ShowTokenError(TokenResponse tokenResponse)
		{
			string error = tokenResponse.Error_description;
			// An empty description falls back to a looked-up default string.
			if (error.Length == 0)
			{
				error = StringLookup.GetString(29385);
			}
			ShowError(error);
		}

		/// <summary>
		/// The sign-up button is left enabled while a request runs.
		/// </summary>
		private void EnableButtons(bool enabled)
		{
			loginButton.Enabled = enabled;
			googleButton.Enabled = enabled;
			facebookButton.Enabled = enabled;
		}

		private void ClearError()
		{
			ShowError("");
		}

		/// <summary>
		/// A null or empty text hides the error view, which ClearError relies on.
		/// </summary>
		public void ShowError(string error)
		{
			errorTextView.Text = error;
			errorTextView.SetVisibleOrGone(!string.IsNullOrEmpty(error));
		}

		private async void CompleteLogin()
		{
			// Redirect is wrapped in a retry, which awaits the task RedirectAsync returns.
			await RunWithRetry(Redirect);
		}

		private async Task UploadProfilePictureAsync()
		{
			// The client is built from Model.AuthToken, so the upload needs a token already stored
			// in Model.
			var client = Factory.FetchByCode(Model.AuthToken, 0, null, CancellationToken.None);
			await client.UploadProfilePicture(new ProfilePictureRequest() { PictureUrl = Model.ProfilePicUrl });
		}

		/// <summary>
		/// Post-login tasks finish before navigation. The target is the intent that AccountManager
		/// passed in under KeyIntent.
		/// </summary>
		private async Task RedirectAsync()
		{
			await MPHelpers.RunPostLoginTasks(this);
			var intent = (Intent)Intent.GetParcelableExtra(AccountManager.KeyIntent);
			// MainActivity is started only when this activity is the task root, otherwise
			// finishing shows whatever screen lies below it.
			if (intent == null && IsTaskRoot)
			{
				intent = new Intent(this, typeof(MainActivity));
			}
			if (intent != null)
			{
				StartActivity(intent);
			}
			// The toast and Finish happen whether or not an intent was started.
			ToastHelper.ShowToast(this, Resources.GetString(Resource.String.logged_in));
			Finish();
		}

		protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);
			// The Facebook callback manager gets the first chance; a result it consumes is not
			// checked against the Google request code.
			bool handled = callbackManager.OnActivityResult(requestCode, (int)resultCode, data);
			if (handled)
				return;
			if (requestCode == REQ_GOOGLESIGNIN)
			{
				Android.Gms.Tasks.Task task = GoogleSignIn.GetSignedInAccountFromIntent(data);
				HandleGoogleSignInResult(task);
			}
		}

		private void HandleGoogleSignInResult(Android.Gms.Tasks.Task task)
		{
			try
			{
				// Passing the ApiException class makes GetResult throw that exception when sign-in
				// failed. A null account ends silently.
				var account = task.GetResult(Java.Lang.Class.FromType(typeof(Android.Gms.Common.Apis.ApiException))) as GoogleSignInAccount;
				if (account != null)
				{
					CheckIfCanProcessToken(account);
				}
			}
			catch (Android.Gms.Common.Apis.ApiException ex)
			{
				// Codes outside the allowed list are recorded to Crashlytics and shown with their
				// status code. NetworkError is allowed, so it shows only a network message and is
				// not recorded.
				if (!GoogleSignInAllowedErrors.Contains(ex.StatusCode))
				{
					FirebaseCrashlytics.Instance.RecordException(new Java.Lang.Exception(StringLookup.GetString(30029) + ex.StatusCode.ToString()));
					ShowError(string.Format(StringLookup.GetString(30114), ex.StatusCode));
				}
				else if (ex.StatusCode == CommonStatusCodes.NetworkError)
				{
					ShowError(StringLookup.GetString(30082));
				}
			}
		}

		/// <summary>
		/// Only OnTextChanged does anything; it forwards each edit to UsernameChanged.
		/// </summary>
		private class UsernameTextWatcher : Java.Lang.Object, Android.Text.ITextWatcher, Android.Text.INoCopySpan
		{
			private LoginActivity activity;
			public UsernameTextWatcher(LoginActivity activity)
			{
				this.activity = activity;
			}
			public void AfterTextChanged(IEditable s)
			{
			}

			public void BeforeTextChanged(Java.Lang.ICharSequence s, int start, int count, int after)
			{
			}

			public void OnTextChanged(Java.Lang.ICharSequence s, int start, int before, int count)
			{
				activity.UsernameChanged();
			}
		}

		private class FacebookLoginCallback : Java.Lang.Object, Xamarin.Facebook.IFacebookCallback
		{
			private LoginActivity activity;
			public FacebookLoginCallback(LoginActivity activity)
			{
				this.activity = activity;
			}
			public void OnCancel()
			{
				ToastHelper.ShowToast(activity, activity.Resources.GetString(Resource.String.facebook_login_was_cancelled));
			}

			public void OnError(FacebookException error)
			{
				LoginManager.Instance.LogOut();
				activity.ShowError(activity.Resources.GetString(Resource.String.error_logging_in_with_facebook));
			}

			/// <summary>
			/// The result is cast to LoginResult and its access token is checked before the server
			/// exchange.
			/// </summary>
			public void OnSuccess(Java.Lang.Object result)
			{
				LoginResult loginResult = (LoginResult)result;
				var AccessToken = loginResult.AccessToken;
				activity.CheckIfCanProcessToken(AccessToken);
			}
		}

		/// <summary>
		/// Proceeds only with a non-null ID token on an unexpired account. It returns true when the
		/// exchange was started.
		/// </summary>
		private bool CheckIfCanProcessToken(GoogleSignInAccount googleSignInAccount)
		{
			if (googleSignInAccount != null)
			{
				var IdToken = googleSignInAccount.IdToken;
				if (IdToken != null && googleSignInAccount.IsExpired == false)
				{
					ProcessThirdPartyToken(MPHelpers.ExternalProviderName.Google, AccessTokenKeys.GoogleAccessTokenKey, IdToken);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Same rule for Facebook: a non-null, unexpired access token starts the exchange.
		/// </summary>
		private bool CheckIfCanProcessToken(AccessToken accessToken)
		{
			if (accessToken != null)
			{
				var Token = accessToken.Token;
				if (Token != null && accessToken.IsExpired == false)
				{
					ProcessThirdPartyToken(MPHelpers.ExternalProviderName.Facebook, AccessTokenKeys.FacebookAccessTokenKey, Token);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// First tries the exchange with no username, and an OK response with a body completes the
		/// login. Otherwise the token is queried. More than one matching user stores the provider,
		/// grant type and token in Model and lists the profiles. Zero or one match, or a failed
		/// query, shows the unlinked-account error.
		/// </summary>
		public async void ProcessThirdPartyToken(string providerFriendlyName, string oAuthGrantType, string thirdPartyToken)
		{
			ShowSpinner(true);
			var isMoreThanOneAccount = false;
			var tokenClient = Factory.FetchFiltered("", 0, null, CancellationToken.None);
			var result = await tokenClient.RequestExtendedToken(oAuthGrantType, thirdPartyToken, "", 0, "");

			if (result.Item1 == System.Net.HttpStatusCode.OK && result.Item2 != null)
			{
				await ProcessTokenResponse(result.Item2);
				return;
			}

			var queryResult = await tokenClient.QueryAccessToken(thirdPartyToken, oAuthGrantType);
			if (queryResult.Item1 == System.Net.HttpStatusCode.OK && queryResult.Item2.MatchingUsers > 1)
			{
				isMoreThanOneAccount = true;
				ShowSpinner(false);
				Model.ProviderFriendlyName = providerFriendlyName;
				Model.oAuthGrantType = oAuthGrantType;
				Model.ThirdPartyToken = thirdPartyToken;
				await LoadUserProfiles(queryResult.Item2.Usernames);
			}
			ShowSpinner(false);
			if (!isMoreThanOneAccount)
				ShowUnlinkedAccountError(providerFriendlyName);
		}

		/// <summary>
		/// Reached through AccountPicked. It reuses the grant type and token that
		/// ProcessThirdPartyToken kept in Model, this time naming the chosen username.
		/// </summary>
		public async void LinkSelectedAccountToThirdParty(string username)
		{
			var tokenClient = Factory.FetchFiltered("", 0, null, CancellationToken.None);
			var result = await tokenClient.RequestExtendedToken(Model.oAuthGrantType, Model.ThirdPartyToken, username, 0, "");
			if (result.Item1 == HttpStatusCode.OK && result.Item2 != null)
			{
				await ProcessTokenResponse(result.Item2);
			}
			else
			{
				ShowUnlinkedAccountError(Model.ProviderFriendlyName);
			}
		}

		/// <summary>
		/// A new account fetches its profile with an empty password. An existing one is saved only
		/// when Identity &gt; 0 and Username is non-empty, together with the provider's profile
		/// picture; otherwise nothing happens.
		/// </summary>
		private async Task ProcessTokenResponse(TokenResponse tokenResponse)
		{
			if (MPHelpers.IsCreatingAccount(tokenResponse))
			{
				await FetchUserProfile(tokenResponse.Access_token, tokenResponse.Username, "");
			}
			else
			{
				if (tokenResponse.Identity > 0 && tokenResponse.Username.Length > 0)
				{
					SaveThings(tokenResponse.Identity, tokenResponse.Username, "", tokenResponse.OwnerId, tokenResponse.OwnerUsername, tokenResponse.Access_token, tokenResponse.Refresh_token, tokenResponse.ThirdPartyProfilePic);
				}
			}
		}

		private void ShowUnlinkedAccountError(string providerName)
		{
			// The message is built as first part, then provider name, then second part, such as
			// part1 + "Google" + part2.
			ShowError(Resources.GetString(Resource.String.unlinked_account_error_1) + providerName + Resources.GetString(Resource.String.unlinked_account_error_2));
		}

		/// <summary>
		/// Returns the task instead of awaiting it, so RunWithRetry can await and retry it.
		/// </summary>
		private Task Redirect()
		{
			return this.RedirectAsync();
		}

		private PasswordEditText passwordInput;
		private ImageView homeButton;
		private TextView forgotPasswordButton;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			SetContentView(Resource.Layout.activity_login);

			loginButton = FindViewById<Button>(Resource.Id.btnLogin);
			facebookButton = FindViewById<Button>(Resource.Id.btnFacebook);
			googleButton = FindViewById<Button>(Resource.Id.btnGoogle);
			signUpButton = FindViewById<Button>(Resource.Id.btnSignUp);
			usernameEditText = FindViewById<EditText>(Resource.Id.etUsername);
			passwordInput = FindViewById<PasswordEditText>(Resource.Id.etPassword);
			infoTextView = FindViewById<TextView>(Resource.Id.tv_info);
			errorTextView = FindViewById<TextView>(Resource.Id.tv_error);
			forgetUserButton = FindViewById<ImageView>(Resource.Id.btnForgetUser);
			homeButton = FindViewById<ImageView>(Resource.Id.Home);
			forgotPasswordButton = FindViewById<TextView>(Resource.Id.tvForgotPassword);

			// Every handler is attached after its view is found, so the layout must contain all
			// these ids.
			loginButton.Click += OnLoginClick;
			facebookButton.Click += OnFacebookClick;
			googleButton.Click += OnGoogleClick;
			signUpButton.Click += OnSignUpClick;
			homeButton.Click += OnHomeClick;
			forgetUserButton.Click += OnForgetUserClick;
			forgotPasswordButton.Click += OnForgotPasswordClick;
			usernameEditText.AddTextChangedListener(new UsernameTextWatcher(this));
			// LoggedIn leads to the redirect, and AccountPicked leads to linking the chosen
			// username to the pending third-party token.
			LoggedIn += (s, e) => CompleteLogin();
			AccountPicked += (s, picked) => LinkSelectedAccountToThirdParty(picked);

			callbackManager = CallbackManagerFactory.Create();
			// The Facebook callback is registered here, before any login button can be pressed.
			LoginManager.Instance.RegisterCallback(callbackManager, new FacebookLoginCallback(this));
			var options = new GoogleSignInOptions.Builder(GoogleSignInOptions.DefaultSignIn)
				.RequestIdToken(GetString(Resource.String.google_server_client_id))
				.RequestEmail()
				.Build();
			googleSignInClient = GoogleSignIn.GetClient(this, options);
			GoogleSignInAllowedErrors = new int[] { CommonStatusCodes.NetworkError };

			accountManager = AccountManager.Get(this);
			lifetimeScope = MainApp.Container.BeginLifetimeScope();

			// Missing extras default to an empty username and to the account type and auth type
			// from AccountHelper.
			username = Intent.GetStringExtra(ARG_USERNAME) ?? "";
			accountType = Intent.GetStringExtra(ARG_ACCOUNT_TYPE) ?? AccountHelper.GetAccountType(this);
			authType = Intent.GetStringExtra(ARG_AUTH_TYPE) ?? AccountHelper.GetAuthTokenType(this);
			// Model is replaced only when saved state holds it; otherwise the existing Model is
			// kept.
			var model = savedInstanceState?.GetString(ARG_MODEL);
			if (model != null)
				Model = JsonConvert.DeserializeObject<LoginViewModel>(model);
			// These are set after restoring, so the current intent's values override those in the
			// saved Model.
			Model.AccountType = accountType;
			Model.AuthTokenType = authType;

			usernameEditText.Text = username;
			// The forget button starts visible only when a username was passed in.
			ShowForgetUserBtn(username.Length > 0);
			ClearError();
		}

		private void OnForgotPasswordClick(object sender, EventArgs e)
		{
			// Shows the forgot-password fragment in frame_container.
			SupportFragmentManager.AddOrReplaceFragment(Resource.Id.frame_container, ForgotPasswordFragment.NewInstance(), null);
		}
	}
}
