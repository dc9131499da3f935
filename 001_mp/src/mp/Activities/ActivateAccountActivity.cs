/*
 * Reads a username, password and token from the query of the link that opened the activity, sends
 * them to an account-activation service, then either starts login for that username or shows a
 * toast, and closes. OnCreate runs the steps in a fixed order: set up the net fragment, lock the
 * interface, extract the link data, activate, then hide the spinner. The four fields are written
 * to and read back from the instance-state bundle when the activity is recreated.
 */
using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using RalmeMex;
using System;
using System.Net;
using System.Threading.Tasks;

namespace mp.Activities
{
	/// <summary>
	/// Opened by http and https links on wellania.com subdomains whose path starts with
	/// /activateaccount. AutoVerify asks the system to confirm the app's domain.
	/// </summary>
	[Activity(Label = "Activate Account")]
	[ActivityFlags(HidesDrawer = true)]
	[IntentFilter(new[] { Intent.ActionView },
				 Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable },
				 DataSchemes = new[] { "http", "https" },
				 AutoVerify = true,
				 Label = "Wellania",
				 DataHosts = new[] { "*.wellania.com" },
				 DataPathPrefix = "/activateaccount")
	]
	public class ActivateAccountActivity : BaseActivity, INetActivity
	{
		#region Class Variables

		readonly string OK = "ok";
		readonly string RETRY = "retry";
		readonly string LOGIN = "login";

		readonly string USERNAME = "username";
		readonly string PASSWORD = "password";
		readonly string ACTIVATION = "activation";
		readonly string HASDATA = "hasdata";

		// Filled by ExtractData; each is "" when its query parameter is absent, and all stay null
		// when the URI is not hierarchical.
		string _Username, _Password, _Token;
		bool _HasData;
		#endregion

		public ActivateAccountActivity() : base()
        {
			// Stays false unless ExtractData sees a hierarchical URI, in which case ActivateAsync
			// sends no request and returns null.
			_HasData = false;
        }

        protected async override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

			SetContentView(Resource.Layout.activityEmpty);

			InitializeNetFragment();

			await LockInterfaceAsync();

			ExtractData();
			var result = await ActivateAsync(Intent.Data);
			ShowSpinner(false);
			// An activated account goes on to log in with its username; otherwise the user is told
			// why, or that it failed.
			if (result != null && (result.Result == ActivateAccountResultCode.Success || result.Result == ActivateAccountResultCode.AlreadyActivated))
			{
				StartActivity(LoginActivity.NewIntent(this, LoginActivity.LoginProvider.Wellania, _Username));
			}
			else
			{
				// result is null when there was no data, no network or a non-OK status; the
				// null-conditional and IsNullOrEmpty then fall back to the generic failure string.
				ToastHelper.ShowToast(this, string.IsNullOrEmpty(result?.Err) ? GetString(Resource.String.activate_account_failed) : result.Err);
			}
			// Reached on both branches, so the activity closes after a single attempt either way.
			Finish();
		}
		private void ExtractData()
		{
			Android.Net.Uri intentUri = this.Intent.Data;
			if (intentUri.IsHierarchical)
			{
				_HasData = true;
				UrlQuerySanitizer q = new UrlQuerySanitizer();
				// None of username, password or token is registered with the sanitizer, so without
				// this GetValue would find none of them.
				q.AllowUnregisteredParamaters = true;
				q.UnregisteredParameterValueSanitizer = UrlQuerySanitizer.AllButNulLegal;
				q.ParseUrl(intentUri.ToString());
				// GetValue gives null for a missing parameter; ?? "" keeps every request field
				// non-null.
				this._Username = q.GetValue("username") ?? "";
				this._Password = q.GetValue("password") ?? "";
				this._Token = q.GetValue("token") ?? "";
			}
		}
		protected override void OnSaveInstanceState(Android.OS.Bundle outState)
		{
			base.OnSaveInstanceState(outState);

			onSavedInstance(outState);
		}
		protected override void OnRestoreInstanceState(Android.OS.Bundle savedInstanceState)
		{
			base.OnRestoreInstanceState(savedInstanceState);

			onRestoredInstance(savedInstanceState);
		}
		private void onSavedInstance(Bundle bundle)
		{
			if (null != bundle)
			{
				bundle.PutString(USERNAME, _Username);
				bundle.PutString(PASSWORD, _Password);
				bundle.PutString(ACTIVATION, _Token);
				bundle.PutBoolean(HASDATA, _HasData);
			}
		}
		private void onRestoredInstance(Bundle bundle)
		{
			if (null != bundle)
			{
				this._Username = bundle.GetString(USERNAME);
				this._Password = bundle.GetString(PASSWORD);
				this._Token = bundle.GetString(ACTIVATION);
				// The false default means a bundle without this key restores as having no data.
				this._HasData = bundle.GetBoolean(HASDATA, false);
			}
		}

		private async Task<ActivateAccountResult> ActivateAsync(Android.Net.Uri activationUri)
        {
            if (_HasData && IsNetworkConnected())
            {
				var restservice = Factory.FetchByCode("", 0, this);
				var result = await restservice.ActivateAccount(new ActivateAccountRequest() { Username = this._Username, Password = this._Password, Token = this._Token });
				// Only an HTTP 200 passes the service result on; any other status falls through to
				// null and the failure toast.
				if (result.Item1 == HttpStatusCode.OK)
					return result.Item2;
			}

            return null;
        }
		private async Task LockInterfaceForProcessingAsync()
		{
			await LockInterfaceAsync();
		}
	}
}
