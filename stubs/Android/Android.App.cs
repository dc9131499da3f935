// Stand-in for Android.App: Android's result codes, the manifest attributes, Application, Activity with
// its lifecycle (run by the host in Android.Host.cs), Service/IntentService and a plain Dialog; the
// notification tray keeps what is posted, and the activity manager reports the app's one process.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.App
{
	public enum Result
	{
		Canceled = 0,
		FirstUser = 1,
		Ok = -1,
	}

	// A notification channel's importance, in Android's numbers.
	public enum NotificationImportance
	{
		High = 4,
	}

	public enum StartCommandResult
	{
		StickyCompatibility = 0,
		Sticky = 1,
		NotSticky = 2,
		RedeliverIntent = 3,
	}

	[Flags]
	public enum StartCommandFlags
	{
		Redelivery = 1,
		Retry = 2,
	}

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly, AllowMultiple = false, Inherited = false)]
	public sealed class ApplicationAttribute : Attribute
	{
		public bool Debuggable { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	public sealed class ActivityAttribute : Attribute
	{
		public string Label { get; set; }
		public LaunchMode LaunchMode { get; set; }
		public bool MainLauncher { get; set; }
		public string Theme { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	public sealed class ServiceAttribute : Attribute
	{
		public bool Exported { get; set; }
		public string Name { get; set; }
		public string Permission { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
	public sealed class IntentFilterAttribute : Attribute
	{
		public IntentFilterAttribute(string[] actions) => Actions = actions;

		public string[] Actions { get; }
		public bool AutoVerify { get; set; }
		public string[] Categories { get; set; }
		public string[] DataHosts { get; set; }
		public string DataPathPrefix { get; set; }
		public string[] DataSchemes { get; set; }
		public string Label { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly, AllowMultiple = true, Inherited = false)]
	public sealed class MetaDataAttribute : Attribute
	{
		public MetaDataAttribute(string name) => Name = name;

		public string Name { get; }
		public string Resource { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	public sealed class BroadcastReceiverAttribute : Attribute
	{
	}

	public class Application : Context
	{
		public Application()
		{
		}

		protected Application(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		// The running application, set by AndroidHost.Start.
		public static Context Context { get; internal set; }

		public virtual void OnCreate()
		{
		}
	}

	public class Activity : Context
	{
		internal enum State
		{
			Initialized,
			Created,
			Started,
			Resumed,
			Paused,
			Stopped,
			Destroyed,
		}

		LayoutInflater inflater;
		FrameLayout content;
		Window window;
		string title;

		public Activity()
		{
		}

		protected Activity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		// What the host keeps: lifecycle state, who asked for a result, the options menu.
		internal State LifecycleState { get; set; }
		internal Activity ResultTo { get; set; }
		internal AndroidX.Fragment.App.Fragment ResultToFragment { get; set; }
		internal int RequestCode { get; set; } = -1;
		internal IMenu OptionsMenu { get; set; }

		public Intent Intent { get; set; }
		public bool IsFinishing { get; private set; }
		public bool IsDestroyed => LifecycleState == State.Destroyed;
		// The host never recreates an activity for a configuration change.
		public bool IsChangingConfigurations => false;

		// What SetResult recorded, for the host to hand to the caller's OnActivityResult.
		public Result ResultCode { get; private set; } = Result.Canceled;
		public Intent ResultData { get; private set; }

		public Application Application => Application.Context as Application;
		public LayoutInflater LayoutInflater => inflater ??= new LayoutInflater(this, FragmentHost);
		public MenuInflater MenuInflater => new MenuInflater(this);
		public Window Window => window ??= new Window();

		// The fragment manager that <fragment> elements of this activity's layouts go to.
		internal virtual AndroidX.Fragment.App.FragmentManager FragmentHost => null;

		// The window's content frame (android.R.id.content) that SetContentView fills.
		internal FrameLayout Content => content ??= new FrameLayout(this) { Id = Android.Resource.Id.Content, IsWindowRoot = true };

		public string Title
		{
			get => title;
			set
			{
				title = value;
				OnTitleChanged(value);
			}
		}

		public void SetTitle(int titleId) => Title = GetString(titleId);

		internal virtual void OnTitleChanged(string value)
		{
		}

		public void SetContentView(int layoutResID)
		{
			Content.RemoveAllViews();
			LayoutInflater.Inflate(layoutResID, Content, true);
		}

		public virtual void SetContentView(View view)
		{
			Content.RemoveAllViews();
			Content.AddView(view);
		}

		public T FindViewById<T>(int id) where T : View => (T)Content.FindViewById(id);
		public View FindViewById(int id) => Content.FindViewById(id);

		// On the main thread it runs now, otherwise it is posted to the main looper.
		public void RunOnUiThread(Action action)
		{
			if (Looper.MainLooper.IsCurrentThread)
				action();
			else
				new Handler(Looper.MainLooper).Post(action);
		}

		public void StartActivityForResult(Intent intent, int requestCode) => AndroidHost.StartActivity(this, intent, requestCode, null);
		public void StartActivityForResult(Type activityType, int requestCode) => StartActivityForResult(new Intent(this, activityType), requestCode);

		public void SetResult(Result resultCode) => SetResult(resultCode, null);

		public void SetResult(Result resultCode, Intent data)
		{
			ResultCode = resultCode;
			ResultData = data;
		}

		public virtual void Finish()
		{
			if (IsFinishing)
				return;
			IsFinishing = true;
			AndroidHost.Finish(this);
		}

		public virtual void OnBackPressed() => Finish();

		public virtual bool OnCreateOptionsMenu(IMenu menu) => true;
		public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

		// As on Android, the menu is made again on the looper's next turn.
		public void InvalidateOptionsMenu()
		{
			new Android.OS.Handler(Android.OS.Looper.MainLooper).Post(() =>
			{
				if (LifecycleState == State.Resumed)
					AndroidHost.CreateOptionsMenu(this);
			});
		}

		protected virtual void OnCreate(Bundle savedInstanceState)
		{
		}

		protected virtual void OnStart()
		{
		}

		protected virtual void OnRestart()
		{
		}

		protected virtual void OnResume()
		{
		}

		protected virtual void OnPause()
		{
		}

		protected virtual void OnStop()
		{
		}

		protected virtual void OnDestroy()
		{
		}

		protected virtual void OnNewIntent(Intent intent)
		{
		}

		protected virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
		{
		}

		public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
		{
		}

		protected virtual void OnSaveInstanceState(Bundle outState)
		{
		}

		protected virtual void OnRestoreInstanceState(Bundle savedInstanceState)
		{
		}

		// The host's steps; each sets the state first, so a callback that throws is not run again.
		internal void PerformCreate()
		{
			LifecycleState = State.Created;
			OnCreate(null);
			DispatchFragments(1);
		}

		internal void PerformStart(bool restart)
		{
			if (restart)
				OnRestart();
			DispatchFragments(2);
			LifecycleState = State.Started;
			OnStart();
			DispatchFragments(3);
		}

		// The window (and its view tree) is attached after the first resume.
		internal void PerformResume()
		{
			LifecycleState = State.Resumed;
			OnResume();
			DispatchFragments(4);
			Content.DispatchAttachedToWindow();
			AndroidHost.CreateOptionsMenu(this);
		}

		internal void PerformPause()
		{
			DispatchFragments(3);
			LifecycleState = State.Paused;
			OnPause();
		}

		internal void PerformStop()
		{
			DispatchFragments(2);
			LifecycleState = State.Stopped;
			OnStop();
			if (!IsFinishing)
			{
				// The bundle is dropped. PerformCreate always passes null to OnCreate and
				// OnRestoreInstanceState is never called, whereas Android hands the saved bundle
				// back to a recreated activity.
				OnSaveInstanceState(new Bundle());
				SaveFragments();
			}
		}

		// The window goes after OnDestroy.
		internal void PerformDestroy()
		{
			DispatchFragments(0);
			LifecycleState = State.Destroyed;
			OnDestroy();
			content?.DispatchDetachedFromWindow();
		}

		// As on Android, the activity's Intent stays the one that started it.
		internal void PerformNewIntent(Intent intent) => OnNewIntent(intent);

		internal void PerformActivityResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);

		internal virtual void DispatchFragments(int state)
		{
		}

		internal virtual void SaveFragments()
		{
		}

		internal virtual void CreateFragmentMenus(IMenu menu)
		{
		}

		internal virtual bool FragmentMenuItemSelected(IMenuItem item) => false;

		public View CurrentFocus => View.FocusedView;

		// The bottom activity of the task: the first one still running.
		public bool IsTaskRoot => AndroidHost.Activities.FirstOrDefault(a => !a.IsFinishing) == this;
	}

	public abstract class Service : Context
	{
		protected Service()
		{
		}

		protected Service(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public Application Application => Application.Context as Application;

		public virtual void OnCreate()
		{
		}

		public virtual StartCommandResult OnStartCommand(Intent intent, [GeneratedEnum] StartCommandFlags flags, int startId) => StartCommandResult.Sticky;

		public abstract IBinder OnBind(Intent intent);

		public virtual void OnDestroy()
		{
		}

		public void StopSelf() => AndroidHost.StopService(this);
	}

	// OnHandleIntent runs on one worker thread, an intent at a time; the service stops when its queue is empty.
	public abstract class IntentService : Service
	{
		readonly Queue<Intent> work = new Queue<Intent>();
		readonly string name;
		bool running;

		protected IntentService() : this("IntentService")
		{
		}

		public IntentService(string name) => this.name = name;

		protected IntentService(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) => name = "IntentService";

		protected abstract void OnHandleIntent(Intent intent);

		public override IBinder OnBind(Intent intent) => null;

		public override StartCommandResult OnStartCommand(Intent intent, [GeneratedEnum] StartCommandFlags flags, int startId)
		{
			lock (work)
			{
				work.Enqueue(intent);
				if (!running)
				{
					running = true;
					Looper.MainLooper.OperationStarted();
					new Thread(Work) { IsBackground = true, Name = name }.Start();
				}
			}
			return StartCommandResult.NotSticky;
		}

		void Work()
		{
			try
			{
				while (true)
				{
					Intent intent;
					lock (work)
					{
						if (work.Count == 0)
						{
							running = false;
							break;
						}
						intent = work.Dequeue();
					}
					try
					{
						OnHandleIntent(intent);
					}
					catch (Exception e)
					{
						// On Android an exception escaping OnHandleIntent ends the app's process.
						// Here it is recorded with the host and the worker goes on with the next
						// queued intent.
						AndroidHost.Record(e);
					}
				}
				new Handler(Looper.MainLooper).Post(() =>
				{
					lock (work)
					{
						if (running || work.Count > 0)
							return;
					}
					StopSelf();
				});
			}
			finally
			{
				Looper.MainLooper.OperationCompleted();
			}
		}
	}

	// Show() makes it the host's current dialog (on a destroyed activity it throws, as Android does); its
	// content is a view tree like an activity's.
	public class Dialog : Java.Lang.Object, IDialogInterface
	{
		readonly FrameLayout content;
		bool created;

		public Dialog(Context context) : this(context, 0)
		{
		}

		/// <summary>
		/// The theme resource id is ignored here, while Android builds the dialog's window with
		/// that theme.
		/// </summary>
		public Dialog(Context context, int themeResId)
		{
			Context = context;
			content = new FrameLayout(context) { IsWindowRoot = true };
		}

		Window window;
		IDialogInterfaceOnShowListener showListener;

		public Context Context { get; }
		public bool IsShowing { get; private set; }
		public Window Window => window ??= new Window();

		/// <summary>
		/// This always returns true, whatever the feature. Android answers whether the feature is
		/// supported and throws if it is requested after content has been added.
		/// </summary>
		public bool RequestWindowFeature(int featureId) => true;
		internal string TitleText { get; private set; }
		internal FrameLayout Content => content;
		internal bool Cancelable { get; private set; } = true;

		// For DialogFragment: told when the dialog is canceled or dismissed.
		internal Action<IDialogInterface> Canceled;
		internal Action<IDialogInterface> Dismissed;

		public event EventHandler ShowEvent;
		public event EventHandler CancelEvent;
		public event EventHandler DismissEvent;

		public void SetTitle(string title) => TitleText = title;
		public void SetTitle(int titleId) => TitleText = Context.GetString(titleId);
		public void SetCancelable(bool flag) => Cancelable = flag;

		// Told each time the dialog is shown, after its views are made.
		public void SetOnShowListener(IDialogInterfaceOnShowListener listener) => showListener = listener;

		public virtual void SetContentView(View view)
		{
			content.RemoveAllViews();
			content.AddView(view);
		}

		public void SetContentView(int layoutResID)
		{
			content.RemoveAllViews();
			LayoutInflater.From(Context).Inflate(layoutResID, content, true);
		}

		public T FindViewById<T>(int id) where T : View => (T)content.FindViewById(id);
		public View FindViewById(int id) => content.FindViewById(id);

		protected virtual void OnCreate(Bundle savedInstanceState)
		{
		}

		protected virtual void OnStart()
		{
		}

		protected virtual void OnStop()
		{
		}

		public virtual void Show()
		{
			if (ContextThemeWrapper.Unwrap(Context) is Activity activity && activity.IsDestroyed)
				throw new WindowManagerBadTokenException("Unable to add window -- token null is not valid; is your activity running?");
			if (!created)
			{
				created = true;
				OnCreate(null);
			}
			if (IsShowing)
				return;
			IsShowing = true;
			OnStart();
			content.DispatchAttachedToWindow();
			AndroidHost.DialogShown(this);
			ShowEvent?.Invoke(this, EventArgs.Empty);
			showListener?.OnShow(this);
		}

		public virtual void Dismiss()
		{
			if (!IsShowing)
				return;
			IsShowing = false;
			OnStop();
			content.DispatchDetachedFromWindow();
			AndroidHost.DialogGone(this);
			DismissEvent?.Invoke(this, EventArgs.Empty);
			Dismissed?.Invoke(this);
		}

		public virtual void Cancel()
		{
			CancelEvent?.Invoke(this, EventArgs.Empty);
			Canceled?.Invoke(this);
			Dismiss();
		}

		// Takes the window away without dismissing: no DismissEvent.
		public void Hide()
		{
			if (!IsShowing)
				return;
			IsShowing = false;
			AndroidHost.DialogGone(this);
		}
	}

	// The framework AlertDialog: built and shown like the AppCompat one.
	public class AlertDialog : AndroidX.AppCompat.App.AlertDialog
	{
		protected internal AlertDialog(Context context) : base(context)
		{
		}

		public new class Builder : AndroidX.AppCompat.App.AlertDialog.Builder
		{
			public Builder(Context context) : base(context)
			{
			}

			protected override AndroidX.AppCompat.App.AlertDialog NewDialog() => new AlertDialog(Context);

			public new AlertDialog Create() => (AlertDialog)base.Create();
		}
	}

	public enum DownloadStatus
	{
		Pending = 1,
		Running = 2,
		Paused = 4,
		Successful = 8,
		Failed = 16,
	}

	// The system's download queue: an enqueued request stays pending with no file, since nothing is
	// fetched here. Rows are kept for the device (Reset clears them) and read back through a Query.
	public class DownloadManager : Java.Lang.Object
	{
		public const string ActionDownloadComplete = "android.intent.action.DOWNLOAD_COMPLETE";
		public const string ExtraDownloadId = "extra_download_id";
		public const string ColumnId = "_id";
		public const string ColumnStatus = "status";
		public const string ColumnUri = "uri";

		static readonly List<Request> queue = new List<Request>();

		internal static void Reset()
		{
			lock (queue)
				queue.Clear();
		}

		public long Enqueue(Request request)
		{
			lock (queue)
			{
				queue.Add(request);
				// The id is the request's 1-based position in the list, so ids start again at 1
				// after Reset. Android assigns ids from its download database.
				return queue.Count;
			}
		}

		public Android.Database.ICursor InvokeQuery(Query query)
		{
			// Only these four columns exist in this stub. Android's cursor also carries title,
			// sizes, reason and other columns.
			var cursor = new Android.Database.MatrixCursor(new[] { ColumnId, ColumnStatus, ColumnUri, "_data" });
			lock (queue)
				for (int i = 0; i < queue.Count; i++)
					if (query.Ids == null || Array.IndexOf(query.Ids, (long)(i + 1)) >= 0)
						cursor.AddRow(new object[] { (long)(i + 1), (int)DownloadStatus.Pending, queue[i].Uri.ToString(), null });
			return cursor;
		}

		public class Request : Java.Lang.Object
		{
			public Request(Android.Net.Uri uri) => Uri = uri;

			public Android.Net.Uri Uri { get; }
		}

		public class Query : Java.Lang.Object
		{
			internal long[] Ids { get; private set; }

			public Query SetFilterById(params long[] ids)
			{
				Ids = ids;
				return this;
			}
		}
	}
}

namespace Android.App
{
	[System.Flags]
	public enum PendingIntentFlags
	{
		CancelCurrent = 0x10000000,
	}

	// Keeps the intent it will start.
	public sealed class PendingIntent : Java.Lang.Object
	{
		PendingIntent(Intent intent) => Intent = intent;

		public Intent Intent { get; }

		/// <summary>
		/// Context, request code and flags are ignored, and each call makes a new PendingIntent. On
		/// Android, matching requests give back the same one, and CancelCurrent cancels the earlier
		/// one first.
		/// </summary>
		public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent(intent);
	}

	// A built notification: its channel, time, the intent a tap starts, and title and text in Extras as
	// Android keeps them.
	public class Notification : Java.Lang.Object
	{
		public const string ExtraTitle = "android.title";
		public const string ExtraText = "android.text";

		public string ChannelId { get; internal set; }
		public long When;
		public PendingIntent ContentIntent;
		public Android.OS.Bundle Extras = new Android.OS.Bundle();
	}

	public class NotificationChannel : Java.Lang.Object
	{
		public NotificationChannel(string id, string name, NotificationImportance importance)
		{
			Id = id;
			Name = name;
			Importance = importance;
		}

		public string Id { get; }
		public string Name { get; }
		public NotificationImportance Importance { get; }
		public string Description { get; set; }
	}

	// The notification tray: what is posted stays there (by id) until cancelled; the channels made.
	public class NotificationManager : Java.Lang.Object
	{
		static readonly Dictionary<int, Notification> posted = new Dictionary<int, Notification>();
		static readonly Dictionary<string, NotificationChannel> channels = new Dictionary<string, NotificationChannel>();

		public static IReadOnlyList<Notification> Posted
		{
			get { lock (posted) return new List<Notification>(posted.Values); }
		}

		public static IReadOnlyList<NotificationChannel> Channels
		{
			get { lock (channels) return new List<NotificationChannel>(channels.Values); }
		}

		public void Notify(int id, Notification notification)
		{
			// The notification is kept whatever its channel. Android does not show a notification
			// whose channel has not been created.
			lock (posted)
				posted[id] = notification;
		}

		public void CancelAll()
		{
			lock (posted)
				posted.Clear();
		}

		public void CreateNotificationChannel(NotificationChannel channel)
		{
			lock (channels)
			{
				// A later channel with an id already known is ignored here. Android updates the
				// existing channel's name and description from it.
				if (!channels.ContainsKey(channel.Id))
					channels[channel.Id] = channel;
			}
		}

		internal static void Reset()
		{
			lock (posted)
				posted.Clear();
			lock (channels)
				channels.Clear();
		}
	}

	public enum Importance
	{
		Foreground = 100,
	}

	// This app's one process, in the foreground while one of its activities is resumed.
	public class ActivityManager : Java.Lang.Object
	{
		public IList<RunningAppProcessInfo> RunningAppProcesses => new List<RunningAppProcessInfo>
		{
			new RunningAppProcessInfo
			{
				Importance = AndroidHost.CurrentActivity?.LifecycleState == Activity.State.Resumed ? Importance.Foreground : (Importance)400,
				PkgList = new[] { Application.Context.PackageName },
			},
		};

		public IList<RunningTaskInfo> GetRunningTasks(int maxNum) => new List<RunningTaskInfo>
		{
			new RunningTaskInfo { TopActivity = AndroidHost.CurrentActivity == null ? null : new ComponentName(Application.Context, AndroidHost.CurrentActivity.GetType()) },
		};

		public class RunningAppProcessInfo : Java.Lang.Object
		{
			public Importance Importance;
			public string[] PkgList;
		}

		public class RunningTaskInfo : Java.Lang.Object
		{
			public ComponentName TopActivity;
		}
	}
}
