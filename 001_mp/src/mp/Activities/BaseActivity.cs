using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.OS;
using Android.Runtime;
using AndroidX.AppCompat.App;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using AndroidX.DrawerLayout.Widget;
using Autofac;
using Firebase.Crashlytics;
using mp.Controls;
using mp.Libs;

namespace mp.Activities
{
	/// <summary>
	/// Base of the app's activities: the waiting spinner, the network check, runtime permission
	/// requests, and the screen the clients report failed requests to.
	/// </summary>
	public class BaseActivity : AppCompatActivity, ApiOptions
	{
		SpinnerDialog spinner;
		readonly Dictionary<int, EventHandler<PermissionRequestEventArgs>> permissionHandlers = new Dictionary<int, EventHandler<PermissionRequestEventArgs>>();

		/// <summary>
		/// The client factory from the app's container.
		/// </summary>
		protected IApiClient Factory;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			Factory = BootStrap.Container().Resolve<IApiClient>();
		}

		/// <summary>
		/// An activity marked [ActivityFlags(HidesDrawer = true)] keeps the drawers of its layout
		/// closed.
		/// </summary>
		protected override void OnStart()
		{
			base.OnStart();

			var drawer = FindViewById<DrawerLayout>(Resource.Id.drawer_layout);
			if (drawer != null && GetType().GetCustomAttribute<ActivityFlagsAttribute>()?.HidesDrawer == true)
			{
				drawer.SetDrawerLockMode(DrawerLayout.LockModeLockedClosed);
			}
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
		/// Granted when the app holds the permission. Otherwise the rationale is shown, the
		/// permission is asked for once the user has read it, and the answer goes to the handler.
		/// </summary>
		public PermissionResult VerifyPermission(string perm, int reqId, string title, string msg, EventHandler<PermissionRequestEventArgs> handler)
		{
			if (ContextCompat.CheckSelfPermission(this, perm) == Permission.Granted)
			{
				return PermissionResult.Granted;
			}

			permissionHandlers[reqId] = handler;
			Helpers.ShowDialog(this, title, msg, DialogType.OK, (o, e) => ActivityCompat.RequestPermissions(this, new[] { perm }, reqId), false);
			return PermissionResult.Pending;
		}

		public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
		{
			base.OnRequestPermissionsResult(requestCode, permissions, grantResults);

			EventHandler<PermissionRequestEventArgs> handler;
			if (permissionHandlers.TryGetValue(requestCode, out handler))
			{
				permissionHandlers.Remove(requestCode);
				bool granted = grantResults.Length > 0 && grantResults[0] == Permission.Granted;
				handler?.Invoke(this, new PermissionRequestEventArgs
				{
					RequestId = requestCode,
					Permission = permissions.Length > 0 ? permissions[0] : null,
					Result = granted ? PermissionResult.Granted : PermissionResult.Denied
				});
			}
		}

		/// <summary>
		/// Readies an INetActivity for its network work: the waiting dialog that locks the
		/// interface is made now, so the lock can be put on at once.
		/// </summary>
		protected void InitializeNetFragment()
		{
			spinner = spinner ?? new SpinnerDialog(this);
		}

		/// <summary>
		/// Locks the interface behind the waiting dialog, which takes no input; the task completes
		/// once the main thread has shown it.
		/// </summary>
		protected Task LockInterfaceAsync()
		{
			var locked = new TaskCompletionSource<bool>();
			RunOnUiThread(() =>
			{
				ShowSpinner(true);
				locked.SetResult(true);
			});
			return locked.Task;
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
