// Stand-in for Google sign-in (Play services auth): the account picker it opens answers "cancelled",
// so the result read from its intent is a failed task whose ApiException carries SignInCancelled.
using Android.App;
using Android.Content;
using Android.OS;
using Android.Gms.Common.Apis;

namespace Android.Gms.Auth.Api.SignIn
{
	public class GoogleSignInOptions : Java.Lang.Object
	{
		public static GoogleSignInOptions DefaultSignIn { get; } = new GoogleSignInOptions();

		public string IdTokenClientId { get; private set; }

		public class Builder : Java.Lang.Object
		{
			readonly GoogleSignInOptions options = new GoogleSignInOptions();

			public Builder(GoogleSignInOptions from)
			{
			}

			public Builder RequestIdToken(string serverClientId)
			{
				options.IdTokenClientId = serverClientId;
				return this;
			}

			public Builder RequestEmail() => this;

			public GoogleSignInOptions Build() => options;
		}
	}

	public static class GoogleSignInStatusCodes
	{
		public const int SignInCancelled = 12501;
	}

	public class GoogleSignInAccount : Java.Lang.Object
	{
		public string IdToken { get; set; }
		public bool IsExpired { get; set; }
	}

	public class GoogleSignInClient : Java.Lang.Object
	{
		readonly Context context;

		internal GoogleSignInClient(Context context) => this.context = context;

		public Intent SignInIntent => new Intent(context, typeof(SignInHubActivity));

		public Android.Gms.Tasks.Task SignOut() => new Android.Gms.Tasks.Task(null, null);
	}

	public static class GoogleSignIn
	{
		public static GoogleSignInClient GetClient(Activity activity, GoogleSignInOptions options) => new GoogleSignInClient(activity);

		// No account comes back from the picker: the user cancelled it.
		public static Android.Gms.Tasks.Task GetSignedInAccountFromIntent(Intent data) =>
			new Android.Gms.Tasks.Task(null, new ApiException(GoogleSignInStatusCodes.SignInCancelled));
	}

	// Google's account picker: the user backs out of it.
	public class SignInHubActivity : Activity
	{
		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			SetResult(Result.Canceled);
			Finish();
		}
	}
}

namespace Android.Gms.Common.Apis
{
	public static class CommonStatusCodes
	{
		public const int NetworkError = 7;
	}

	public class ApiException : Java.Lang.Exception
	{
		public ApiException(int statusCode) : base(statusCode.ToString()) => StatusCode = statusCode;

		public int StatusCode { get; }
	}
}
