using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Android.Accounts;
using Android.App;
using Android.Content;
using Android.Views.InputMethods;
using AndroidX.LocalBroadcastManager.Content;
using Autofac;
using mp.Libs;
using RalmeMex;

namespace mp
{
	/// <summary>
	/// Helpers of the sign-in screen.
	/// </summary>
	public static class MPHelpers
	{
		/// <summary>
		/// The sign-in providers by the names the user reads.
		/// </summary>
		public static class ExternalProviderName
		{
			public static string Google => Application.Context.GetString(Resource.String.provider_google);
			public static string Facebook => Application.Context.GetString(Resource.String.provider_facebook);
		}

		/// <summary>
		/// Brings up the soft keyboard for the field that has the focus.
		/// </summary>
		public static void ShowKeyboard()
		{
			var imm = (InputMethodManager)Application.Context.GetSystemService(Context.InputMethodService);
			imm?.ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.None);
		}

		/// <summary>
		/// The signed-in user has no account on this device yet, so one is being created for them.
		/// </summary>
		public static bool IsCreatingAccount(TokenResponse tokenResponse)
		{
			return AccountHelper.GetAccount(Application.Context, tokenResponse.Username) == null;
		}

		/// <summary>
		/// After a sign-in: what the server tells of the account for the drawer's header is kept with
		/// the account, then the screens that show the user are told that the user changed.
		/// </summary>
		public static async Task RunPostLoginTasks(Activity activity)
		{
			var (status, user) = await BootStrap.Container().Resolve<IApiClient>().FetchByCode(AuthorizationProvider.Get(activity), 0, activity as ApiOptions, CancellationToken.None).GetUserDetailsBasic();
			var account = AccountHelper.GetAccount(activity, LocalCache.GetUsername());
			if (status == HttpStatusCode.OK && user != null && account != null)
			{
				var am = AccountManager.Get(activity);
				am.SetUserData(account, AccountHelper.KeyShowAccountLink, user.ShowAccountLink.ToString());
				am.SetUserData(account, AccountHelper.KeyHasShares, user.HasShares.ToString());
				am.SetUserData(account, AccountHelper.KeyCompany, user.Company);
			}
			LocalBroadcastManager.GetInstance(activity).SendBroadcast(new Intent(BroadcastIntents.UserInfoAction));
		}
	}
}
