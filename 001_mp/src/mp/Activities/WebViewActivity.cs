using Android.App;
using Android.Content;
using Android.OS;
using Android.Webkit;

namespace mp.Activities
{
	/// <summary>
	/// Shows a web page inside the app. Its result tells the caller that the page was shown, so the
	/// visit can be counted.
	/// </summary>
	[Activity(Label = "@string/app_name", Theme = "@style/MyTheme")]
	public class WebViewActivity : BaseActivity
	{
		const string ExtraUrl = "url";

		public enum EResult
		{
			UPDATEANALYTICS = Result.FirstUser
		}

		public static Intent MakeIntent(Context context, string url)
		{
			var intent = new Intent(context, typeof(WebViewActivity));
			intent.PutExtra(ExtraUrl, url);
			return intent;
		}

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			SetContentView(Resource.Layout.activity_webview);
			FindViewById<WebView>(Resource.Id.webView).LoadUrl(Intent.GetStringExtra(ExtraUrl));
			SetResult((Result)EResult.UPDATEANALYTICS);
		}
	}
}
