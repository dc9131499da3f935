// Stand-in for the Facebook SDK's login (Xamarin.Facebook): the login screen it opens answers
// "cancelled", which the callback manager hands to the registered callback as OnCancel.
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Xamarin.Facebook.Login;

namespace Xamarin.Facebook
{
	public interface ICallbackManager : IJavaObject
	{
		bool OnActivityResult(int requestCode, int resultCode, Intent data);
	}

	public interface IFacebookCallback : IJavaObject
	{
		void OnCancel();
		void OnError(FacebookException error);
		void OnSuccess(Java.Lang.Object result);
	}

	public static class CallbackManagerFactory
	{
		public static ICallbackManager Create() => new CallbackManager();
	}

	class CallbackManager : Java.Lang.Object, ICallbackManager
	{
		internal IFacebookCallback Callback;

		// Only the login screen's request is Facebook's; an answer without a token is a cancel.
		public bool OnActivityResult(int requestCode, int resultCode, Intent data)
		{
			if (requestCode != LoginManager.RequestCode)
				return false;
			Callback?.OnCancel();
			return true;
		}
	}

	public class FacebookException : Java.Lang.Exception
	{
		public FacebookException(string message) : base(message) { }
	}

	public class AccessToken : Java.Lang.Object
	{
		public string Token { get; set; }
		public bool IsExpired { get; set; }
	}
}

namespace Xamarin.Facebook.Login
{
	public class LoginManager : Java.Lang.Object
	{
		internal const int RequestCode = 64206;

		public static LoginManager Instance { get; } = new LoginManager();

		public void LogOut()
		{
		}

		public void RegisterCallback(ICallbackManager callbackManager, IFacebookCallback callback) => ((CallbackManager)callbackManager).Callback = callback;

		public void LogInWithReadPermissions(Activity activity, ICollection<string> permissions) => activity.StartActivityForResult(new Intent(activity, typeof(FacebookActivity)), RequestCode);
	}

	public class LoginResult : Java.Lang.Object
	{
		public AccessToken AccessToken { get; set; }
	}
}

namespace Xamarin.Facebook
{
	// Facebook's login screen: the user backs out of it.
	public class FacebookActivity : Activity
	{
		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			SetResult(Result.Canceled);
			Finish();
		}
	}
}
