using System;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using AndroidX.AppCompat.App;
using Firebase.Crashlytics;
using mp.Controls;
using mp.Libs;

namespace mp
{
	/// <summary>
	/// The launcher: the screens go into frame_container, with the navigation drawer on the left
	/// and the filter drawer on the right. The clients it is handed to ask it about failed requests.
	/// </summary>
	[Activity(Label = "@string/app_name", MainLauncher = true, Theme = "@style/MyTheme")]
	public class MainActivity : AppCompatActivity, ApiOptions
	{
		SpinnerDialog spinner;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			SetContentView(Resource.Layout.activity_main);
		}

		public void ShowSpinner(bool show)
		{
			if (show)
			{
				spinner = spinner ?? new SpinnerDialog(this);
				spinner.ShowDialog(GetString(Resource.String.loading));
			}
			else
			{
				spinner?.HideDialog();
			}
		}

		public bool IsNetworkConnected()
		{
			var connectivity = (ConnectivityManager)GetSystemService(Context.ConnectivityService);
			return connectivity?.ActiveNetworkInfo?.IsConnected ?? false;
		}

		/// <summary>
		/// Asks the user whether to retry; true means retry.
		/// </summary>
		public Task<bool> LoadErrorAsync(int context, string title, string message, bool allowRetry, bool isConnectionError, EventWaitHandle dismiss)
		{
			return Helpers.ShowDialogAsync(this, title, message, allowRetry ? DialogType.RetryCancel : DialogType.OK);
		}

		public void LogException(Exception exception)
		{
			FirebaseCrashlytics.Instance.RecordException(new Java.Lang.Throwable(exception.Message));
		}
	}
}
