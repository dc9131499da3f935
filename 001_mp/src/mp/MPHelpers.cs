using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Views.InputMethods;
using AndroidX.LocalBroadcastManager.Content;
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
		/// After a sign-in: the screens that show the user are told that the user changed.
		/// </summary>
		public static Task RunPostLoginTasks(Activity activity)
		{
			LocalBroadcastManager.GetInstance(activity).SendBroadcast(new Intent(BroadcastIntents.UserInfoAction));
			return Task.CompletedTask;
		}
	}
}
