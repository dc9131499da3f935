// Stand-in for the Android system's part: AndroidHost starts the application, runs activities, services
// and broadcasts through the main looper, records toasts, dialogs and exceptions, keeps the app's file
// folders, and prints the screen. HostResources reads the app's Resource class (by reflection), its
// Resources/ folder and its manifest in the output.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.Fragment.App;
using Java.Interop;

namespace Android.App
{
	public static class AndroidHost
	{
		static readonly object gate = new object();
		static readonly List<Exception> exceptions = new List<Exception>();
		// As each exception read when it was recorded: a rethrown exception object gets a new stack trace.
		static readonly List<string> exceptionTexts = new List<string>();
		static readonly List<string> toasts = new List<string>();
		static readonly List<Activity> activities = new List<Activity>();
		static readonly List<Dialog> dialogs = new List<Dialog>();
		static readonly List<Intent> outsideIntents = new List<Intent>();
		static readonly Dictionary<Type, Service> services = new Dictionary<Type, Service>();
		static readonly List<(Context Context, BroadcastReceiver Receiver, IntentFilter Filter)> receivers = new List<(Context, BroadcastReceiver, IntentFilter)>();
		static readonly Dictionary<string, SharedPreferences> preferences = new Dictionary<string, SharedPreferences>();
		static readonly HashSet<string> grantedPermissions = new HashSet<string>();
		static int startId;

		// The app's assembly (its Resource class and activities); set by Start/Launch when not set here.
		public static Assembly AppAssembly { get; set; }

		// Where layout/, menu/ and values/ are read from; default: Resources/ in AppContext.BaseDirectory.
		public static string ResourcesDirectory
		{
			get => resourcesDirectory;
			set
			{
				resourcesDirectory = value;
				HostResources.Forget();
			}
		}

		static string resourcesDirectory;

		// Where the app's cache and external files folders are; default: a new folder under the temp
		// folder, removed by Reset.
		public static string FilesDirectory
		{
			get
			{
				lock (gate)
					return filesDirectory ??= Path.Combine(Path.GetTempPath(), "android-stand-in", Guid.NewGuid().ToString("N"));
			}
			set
			{
				lock (gate)
				{
					filesDirectory = value;
					ownFilesDirectory = false;
				}
			}
		}

		static string filesDirectory;
		static bool ownFilesDirectory = true;

		public static TimeSpan PumpTimeLimit { get; set; } = TimeSpan.FromSeconds(10);
		public static int PumpMessageLimit { get; set; } = 10000;
		public static TimeSpan IdleSettleTime { get; set; } = TimeSpan.FromMilliseconds(20);

		public static Application Application => Application.Context as Application;

		public static Activity CurrentActivity
		{
			get
			{
				lock (gate)
					return activities.LastOrDefault();
			}
		}

		public static IReadOnlyList<Activity> Activities => Snapshot(activities);
		public static Dialog CurrentDialog => Snapshot(dialogs).LastOrDefault();
		public static IReadOnlyList<Exception> Exceptions => Snapshot(exceptions);
		public static IReadOnlyList<string> Toasts => Snapshot(toasts);

		// Intents with an action no activity of the app handles (they would go to another app).
		public static IReadOnlyList<Intent> OutsideIntents => Snapshot(outsideIntents);

		// The options menu of the resumed activity (made after OnResume and on InvalidateOptionsMenu).
		public static IMenu OptionsMenu => CurrentActivity?.OptionsMenu;

		// The popup menu shown last (PopupMenu.Show); a test taps its items through its Menu.
		public static Android.Widget.PopupMenu CurrentPopupMenu { get; internal set; }

		// The calling thread becomes the main thread; Application.Context is set and OnCreate runs on the looper.
		public static void Start(Application app)
		{
			Looper.MainLooper.BindToCurrentThread();
			if (AppAssembly == null && app.GetType().Assembly != typeof(AndroidHost).Assembly)
				AppAssembly = app.GetType().Assembly;
			Application.Context = app;
			Post(app.OnCreate);
			Pump();
		}

		public static Application Start(Type applicationType)
		{
			var app = Create<Application>(applicationType);
			Start(app);
			return app;
		}

		// Starts the assembly's [Application] class, or a plain Application when it has none.
		public static Application Start(Assembly appAssembly)
		{
			AppAssembly = appAssembly;
			var type = HostResources.Types(appAssembly).FirstOrDefault(t => typeof(Application).IsAssignableFrom(t) && !t.IsAbstract && t.GetCustomAttribute<ApplicationAttribute>() != null);
			return Start(type ?? typeof(Application));
		}

		public static T Launch<T>(Intent intent = null) where T : Activity => (T)Launch(typeof(T), intent);

		// Creates the activity and runs OnCreate/OnStart/OnResume on the looper, then pumps until idle.
		// Returns the activity, also when its OnCreate threw (null when its constructor did: see Exceptions).
		public static Activity Launch(Type activityType, Intent intent = null)
		{
			AppAssembly ??= activityType.Assembly;
			if (Application.Context == null)
				Start(new Application());
			Looper.MainLooper.BindToCurrentThread();
			intent ??= new Intent();
			if (intent.ComponentType == null)
				intent.SetClass(Application.Context, activityType);
			Activity launched = null;
			Post(() => LaunchNow(activityType, intent, null, null, -1, made => launched = made));
			Pump();
			return launched;
		}

		public static Activity LaunchMainLauncher(Assembly appAssembly = null)
		{
			appAssembly ??= AppAssembly ?? throw new InvalidOperationException("LaunchMainLauncher needs the app's assembly.");
			AppAssembly ??= appAssembly;
			var type = FindMainLauncher(appAssembly) ?? throw new InvalidOperationException($"No [Activity(MainLauncher = true)] in {appAssembly.GetName().Name}.");
			return Launch(type);
		}

		public static Type FindMainLauncher(Assembly appAssembly) =>
			HostResources.Types(appAssembly).FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t) && t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);

		// Runs the main looper until idle (see Looper.Pump); false when the time or message limit stopped it.
		public static bool Pump() => Pump(true);

		public static bool Pump(bool fastForward)
		{
			if (Looper.MainLooper.IsCurrentThread)
				Looper.MainLooper.BindToCurrentThread();
			return Looper.MainLooper.Pump(fastForward, PumpTimeLimit, PumpMessageLimit, IdleSettleTime);
		}

		// A user's action: run from the looper (an exception is recorded), then pump until idle.
		public static void Act(Action userAction)
		{
			Post(userAction);
			Pump();
		}

		// The back key: cancels the open dialog, or calls the resumed activity's OnBackPressed.
		public static void PressBack() => Act(() =>
		{
			var dialog = CurrentDialog;
			if (dialog != null)
			{
				if (dialog.Cancelable)
					dialog.Cancel();
				return;
			}
			CurrentActivity?.OnBackPressed();
		});

		// An options menu item (or the home button, Android.Resource.Id.Home) as the user picks it.
		public static bool SelectOptionsItem(int itemId)
		{
			var activity = CurrentActivity;
			if (activity == null)
				return false;
			var item = activity.OptionsMenu?.FindItem(itemId);
			if (item == null && itemId == Android.Resource.Id.Home)
				item = new MenuBuilder(activity, null).Add(0, itemId, 0, "Home");
			return item != null && OptionsItemSelected(activity, item);
		}

		// Forgets everything: activities, queue, exceptions, toasts, dialogs, services, receivers, preferences,
		// granted permissions, notifications, what Crashlytics kept, the Firebase token, the file picked next;
		// the network is up again.
		public static void Reset()
		{
			Looper.MainLooper.Reset();
			lock (gate)
			{
				exceptions.Clear();
				exceptionTexts.Clear();
				toasts.Clear();
				activities.Clear();
				dialogs.Clear();
				outsideIntents.Clear();
				services.Clear();
				receivers.Clear();
				preferences.Clear();
				grantedPermissions.Clear();
			}
			Application.Context = null;
			CurrentPopupMenu = null;
			ForgetFiles();
			AndroidX.LocalBroadcastManager.Content.LocalBroadcastManager.Reset();
			Android.Net.ConnectivityManager.Reset();
			Android.App.DownloadManager.Reset();
			Android.Accounts.AccountManager.Reset();
			Android.App.NotificationManager.Reset();
			lock (Firebase.Crashlytics.FirebaseCrashlytics.Instance.Recorded)
				Firebase.Crashlytics.FirebaseCrashlytics.Instance.Recorded.Clear();
			lock (Firebase.Crashlytics.FirebaseCrashlytics.Instance.Logged)
				Firebase.Crashlytics.FirebaseCrashlytics.Instance.Logged.Clear();
			Firebase.Messaging.FirebaseMessaging.Token = null;
			Com.Braintreepayments.Api.Dropin.DropInActivity.NextResult = Result.Canceled;
			Com.Braintreepayments.Api.Dropin.DropInActivity.NextData = null;
			Xamarin.Essentials.FilePicker.NextPick = null;
		}

		// The resumed activity's view tree (type, #id name, "text", state; fragment roots marked), its options
		// menu, the open dialogs, the toasts, then every recorded exception with its first stack frames.
		public static string DumpScreen()
		{
			var text = new StringBuilder();
			var activity = CurrentActivity;
			if (activity == null)
				text.AppendLine("(no activity)");
			else
			{
				text.AppendLine($"{activity.GetType().FullName} ({activity.LifecycleState})");
				if (activity is AndroidX.AppCompat.App.AppCompatActivity compat && compat.SupportActionBar != null)
					text.AppendLine($"  action bar \"{compat.SupportActionBar.Title}\"");
				var fragments = new Dictionary<View, Fragment>();
				CollectFragments(activity.FragmentHost, fragments);
				DumpView(text, activity.Content, 1, fragments);
				if (activity.OptionsMenu is MenuBuilder menu && menu.Items.Count > 0)
				{
					text.AppendLine("  options menu:");
					DumpMenu(text, menu, 2);
				}
			}
			foreach (var dialog in Snapshot(dialogs).Where(d => !(ContextThemeWrapper.Unwrap(d.Context) is Activity) || ContextThemeWrapper.Unwrap(d.Context) == activity))
			{
				text.AppendLine($"Dialog {dialog.GetType().Name}" + (dialog.TitleText == null ? "" : $" \"{dialog.TitleText}\""));
				var fragments = new Dictionary<View, Fragment>();
				CollectFragments(activity?.FragmentHost, fragments);
				DumpView(text, dialog.Content, 1, fragments);
			}
			foreach (var toast in Toasts)
				text.AppendLine($"Toast \"{toast}\"");
			var recorded = Snapshot(exceptionTexts);
			if (recorded.Count > 0)
				text.AppendLine($"Exceptions ({recorded.Count}):");
			foreach (var exception in recorded)
				text.Append(exception);
			return text.ToString();
		}

		static string Describe(Exception exception)
		{
			var text = new StringBuilder();
			string indent = "  ";
			for (var e = exception; e != null; e = e.InnerException, indent += "  ")
			{
				text.AppendLine($"{indent}{e.GetType().FullName}: {e.Message}");
				foreach (var frame in (e.StackTrace ?? "").Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0).Take(6))
					text.AppendLine($"{indent}  {frame}");
			}
			return text.ToString();
		}

		static void DumpView(StringBuilder text, View view, int depth, Dictionary<View, Fragment> fragments)
		{
			string indent = new string(' ', depth * 2);
			var line = new StringBuilder(indent).Append(view.GetType().Name);
			if (view.Id != View.NoId)
				line.Append(" #").Append(HostResources.Name("Id", view.Id) ?? $"0x{view.Id:x}");
			string shown = view.DumpText();
			if (shown != null)
				line.Append(' ').Append(shown);
			if (view.Visibility != ViewStates.Visible)
				line.Append(' ').Append(view.Visibility);
			if (!view.Enabled)
				line.Append(" disabled");
			if (view.Parent is AndroidX.DrawerLayout.Widget.DrawerLayout drawer && drawer.DrawerState(view) is string state)
				line.Append(" (").Append(state).Append(')');
			if (fragments.TryGetValue(view, out var fragment))
				line.Append(" [fragment ").Append(fragment.GetType().FullName).Append(fragment.Tag == null ? "" : " tag=" + fragment.Tag).Append(']');
			text.AppendLine(line.ToString());
			if (view is Google.Android.Material.Navigation.NavigationView navigation)
				DumpMenu(text, (MenuBuilder)navigation.Menu, depth + 1);
			if (view is ViewGroup group)
			{
				for (int n = 0; n < group.ChildCount; n++)
					DumpView(text, group.GetChildAt(n), depth + 1, fragments);
			}
		}

		static void DumpMenu(StringBuilder text, MenuBuilder menu, int depth)
		{
			foreach (var item in menu.Items)
			{
				var line = new StringBuilder(new string(' ', depth * 2)).Append("menu item");
				if (item.ItemId != 0)
					line.Append(" #").Append(HostResources.Name("Id", item.ItemId) ?? $"0x{item.ItemId:x}");
				line.Append(" \"").Append(item.Title).Append('"');
				if (item.IsChecked)
					line.Append(" checked");
				if (!item.IsVisible)
					line.Append(" hidden");
				if (!item.IsEnabled)
					line.Append(" disabled");
				text.AppendLine(line.ToString());
				if (item.Sub != null)
					DumpMenu(text, item.Sub, depth + 1);
			}
		}

		static void CollectFragments(FragmentManager manager, Dictionary<View, Fragment> fragments)
		{
			if (manager == null)
				return;
			foreach (var fragment in manager.Added)
			{
				if (fragment.View != null)
					fragments[fragment.View] = fragment;
				CollectFragments(fragment.ChildManagerIfAny, fragments);
			}
		}

		static IReadOnlyList<T> Snapshot<T>(List<T> list)
		{
			lock (gate)
				return list.ToList();
		}

		static void Post(Action action) => Looper.MainLooper.Enqueue(null, action, 0);

		// Runs one step of a teardown, recording what it throws so the rest still runs.
		static void Guard(Action action) => Looper.Run(action);

		internal static void Record(Exception exception)
		{
			lock (gate)
			{
				exceptions.Add(exception);
				exceptionTexts.Add(Describe(exception));
			}
		}

		internal static void ToastShown(string text)
		{
			lock (gate)
				toasts.Add(text);
		}

		internal static void DialogShown(Dialog dialog)
		{
			lock (gate)
			{
				dialogs.Remove(dialog);
				dialogs.Add(dialog);
			}
		}

		internal static void DialogGone(Dialog dialog)
		{
			lock (gate)
				dialogs.Remove(dialog);
		}

		// A folder under FilesDirectory (made when missing).
		internal static Java.IO.File AppFolder(string relative)
		{
			string path = Path.Combine(FilesDirectory, relative);
			Directory.CreateDirectory(path);
			return new Java.IO.File(path);
		}

		static void ForgetFiles()
		{
			string old;
			lock (gate)
			{
				old = ownFilesDirectory ? filesDirectory : null;
				if (ownFilesDirectory)
					filesDirectory = null;
			}
			if (old != null && Directory.Exists(old))
				Directory.Delete(old, true);
		}

		// The runtime permissions the user granted, remembered as Android does.
		internal static void GrantPermissions(string[] permissions)
		{
			lock (gate)
				grantedPermissions.UnionWith(permissions);
		}

		internal static bool PermissionGranted(string permission)
		{
			lock (gate)
				return grantedPermissions.Contains(permission);
		}

		internal static ISharedPreferences Preferences(string name)
		{
			lock (gate)
			{
				if (!preferences.TryGetValue(name ?? "", out var store))
					preferences[name ?? ""] = store = new SharedPreferences();
				return store;
			}
		}

		// Makes an app class through its () constructor, or (IntPtr, JniHandleOwnership) as Android does.
		static T Create<T>(Type type) where T : class
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			try
			{
				var plain = type.GetConstructor(flags, null, Type.EmptyTypes, null);
				if (plain != null)
					return (T)plain.Invoke(null);
				var peer = type.GetConstructor(flags, null, new[] { typeof(IntPtr), typeof(JniHandleOwnership) }, null)
					?? throw new MissingMethodException($"{type.FullName} has neither a () nor an (IntPtr, JniHandleOwnership) constructor.");
				return (T)peer.Invoke(new object[] { JniHandles.Reserve(), JniHandleOwnership.DoNotTransfer });
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		// StartActivity/StartActivityForResult: the intent's class (or an app activity whose [IntentFilter]
		// takes the action and data) is launched from the looper; other intents are recorded as outside intents.
		internal static void StartActivity(Context from, Intent intent, int requestCode, Fragment fragment)
		{
			if (intent == null)
				throw new ArgumentNullException(nameof(intent));
			var type = intent.ComponentType ?? ActivityFor(intent);
			if (type == null)
			{
				if (intent.Action == null)
					throw new ActivityNotFoundException("No Activity found to handle Intent { }");
				lock (gate)
					outsideIntents.Add(intent);
				return;
			}
			var caller = from as Activity;
			Post(() => LaunchNow(type, intent, caller, fragment, requestCode));
		}

		static Type ActivityFor(Intent intent)
		{
			if (intent.Action == null || AppAssembly == null)
				return null;
			return HostResources.Types(AppAssembly).FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t)
				&& t.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Actions != null && f.Actions.Contains(intent.Action) && TakesData(f, intent.Data)));
		}

		// As Android matches a filter's data: a filter without schemes takes only an intent without data;
		// else the scheme, then the host (a leading "*" takes any host ending in the rest), then the path
		// prefix must match where the filter names them.
		static bool TakesData(IntentFilterAttribute filter, Android.Net.Uri data)
		{
			if (filter.DataSchemes == null || filter.DataSchemes.Length == 0)
				return data == null;
			if (data == null || !System.Uri.TryCreate(data.ToString(), UriKind.Absolute, out var uri) || !filter.DataSchemes.Contains(uri.Scheme))
				return false;
			if (filter.DataHosts != null && filter.DataHosts.Length > 0
				&& !filter.DataHosts.Any(h => h.StartsWith("*") ? uri.Host.EndsWith(h.Substring(1), StringComparison.OrdinalIgnoreCase) : string.Equals(uri.Host, h, StringComparison.OrdinalIgnoreCase)))
				return false;
			return filter.DataPathPrefix == null || uri.AbsolutePath.StartsWith(filter.DataPathPrefix, StringComparison.Ordinal);
		}

		static void LaunchNow(Type type, Intent intent, Activity caller, Fragment fragment, int requestCode, Action<Activity> made = null)
		{
			var flags = intent.Flags;
			var mode = type.GetCustomAttribute<ActivityAttribute>()?.LaunchMode ?? Android.Content.PM.LaunchMode.Multiple;
			bool singleTop = mode == Android.Content.PM.LaunchMode.SingleTop || flags.HasFlag(ActivityFlags.SingleTop);
			bool singleTask = mode == Android.Content.PM.LaunchMode.SingleTask || mode == Android.Content.PM.LaunchMode.SingleInstance;
			if (flags.HasFlag(ActivityFlags.ClearTask) && flags.HasFlag(ActivityFlags.NewTask))
			{
				foreach (var old in Activities.Reverse())
					Destroy(old);
			}
			else
			{
				var top = CurrentActivity;
				var existing = Activities.LastOrDefault(a => a.GetType() == type && !a.IsFinishing);
				if (existing != null && (flags.HasFlag(ActivityFlags.ClearTop) || singleTask || (singleTop && existing == top)))
				{
					foreach (var above in Activities.SkipWhile(a => a != existing).Skip(1).Reverse())
						Destroy(above);
					if (singleTop || singleTask)
					{
						if (existing.LifecycleState == Activity.State.Resumed)
							existing.PerformPause();
						made?.Invoke(existing);
						existing.PerformNewIntent(intent);
						Resume(existing);
						return;
					}
					Destroy(existing);
				}
			}

			var activity = Create<Activity>(type);
			made?.Invoke(activity);
			activity.Title = HostResources.Label(type.GetCustomAttribute<ActivityAttribute>()?.Label);
			activity.Intent = intent;
			activity.ResultTo = caller;
			activity.ResultToFragment = fragment;
			activity.RequestCode = requestCode;
			var previous = CurrentActivity;
			if (previous?.LifecycleState == Activity.State.Resumed)
				previous.PerformPause();
			lock (gate)
				activities.Add(activity);
			activity.PerformCreate();
			if (!activity.IsFinishing)
				activity.PerformStart(false);
			if (!activity.IsFinishing)
				activity.PerformResume();
			if (previous != null && !activity.IsFinishing && previous.LifecycleState == Activity.State.Paused)
				previous.PerformStop();
		}

		static void Resume(Activity activity)
		{
			if (activity.LifecycleState == Activity.State.Stopped)
				activity.PerformStart(true);
			if (activity.LifecycleState == Activity.State.Started || activity.LifecycleState == Activity.State.Paused)
				activity.PerformResume();
		}

		// Takes an activity down without a result (cleared by a flag or launch mode).
		static void Destroy(Activity activity)
		{
			lock (gate)
				activities.Remove(activity);
			if (activity.LifecycleState == Activity.State.Resumed)
				Guard(activity.PerformPause);
			if (activity.LifecycleState == Activity.State.Started || activity.LifecycleState == Activity.State.Paused)
				Guard(activity.PerformStop);
			if (!activity.IsDestroyed)
				Guard(activity.PerformDestroy);
		}

		// Finish: the activity goes; its result goes to the caller (activity or fragment), which resumes.
		internal static void Finish(Activity activity) => Post(() =>
		{
			bool wasTop;
			lock (gate)
			{
				if (!activities.Contains(activity))
					return;
				wasTop = activities.Last() == activity;
				activities.Remove(activity);
			}
			if (activity.LifecycleState == Activity.State.Resumed)
				Guard(activity.PerformPause);
			var next = CurrentActivity;
			var target = activity.ResultTo;
			bool deliver = activity.RequestCode >= 0 && target != null && !target.IsDestroyed;
			if (wasTop && next != null && next.LifecycleState == Activity.State.Stopped)
				Guard(() => next.PerformStart(true));
			if (deliver)
			{
				var fragment = activity.ResultToFragment;
				if (fragment != null)
					Guard(() => fragment.OnActivityResult(activity.RequestCode, (int)activity.ResultCode, activity.ResultData));
				else
					Guard(() => target.PerformActivityResult(activity.RequestCode, activity.ResultCode, activity.ResultData));
			}
			if (wasTop && next != null)
				Guard(() => Resume(next));
			if (activity.LifecycleState == Activity.State.Started || activity.LifecycleState == Activity.State.Paused)
				Guard(activity.PerformStop);
			Guard(activity.PerformDestroy);
		});

		internal static void CreateOptionsMenu(Activity activity)
		{
			var menu = new MenuBuilder(activity, item => OptionsItemSelected(activity, item));
			activity.OptionsMenu = menu;
			activity.OnCreateOptionsMenu(menu);
			activity.CreateFragmentMenus(menu);
		}

		static bool OptionsItemSelected(Activity activity, IMenuItem item) => activity.OnOptionsItemSelected(item) || activity.FragmentMenuItemSelected(item);

		// Services: created on first start (OnCreate), then OnStartCommand for each start, from the looper.
		internal static ComponentName StartService(Intent intent)
		{
			var type = intent?.ComponentType ?? throw new Java.Lang.IllegalArgumentException($"Service Intent must be explicit: {intent?.Action}");
			Post(() => Running(type).OnStartCommand(intent, 0, ++startId));
			return new ComponentName(Application.Context, type);
		}

		// The system's "Settings, Add account": the app's authenticator is asked to add an account of the
		// type, and the intent it answers with is started.
		public static void AddAccount(string accountType, string authTokenType = null) =>
			Act(() => StartAnswer(Authenticator().AddAccount(new Android.Accounts.AccountAuthenticatorResponse(), accountType, authTokenType, null, null)));

		// An app asking the account's token: the authenticator's answer, whose intent (when it has one) is started.
		public static Bundle GetAuthToken(Android.Accounts.Account account, string authTokenType)
		{
			Bundle answer = null;
			Act(() => StartAnswer(answer = Authenticator().GetAuthToken(new Android.Accounts.AccountAuthenticatorResponse(), account, authTokenType, null)));
			return answer;
		}

		static void StartAnswer(Bundle answer)
		{
			if (answer?.GetParcelable(Android.Accounts.AccountManager.KeyIntent) is Intent intent)
				StartActivity(Application.Context, intent, -1, null);
		}

		// Binds the app's service that carries the authenticator action (created first when not running).
		static Android.Accounts.AbstractAccountAuthenticator Authenticator()
		{
			const string action = "android.accounts.AccountAuthenticator";
			var type = HostResources.Types(AppAssembly).FirstOrDefault(t => typeof(Service).IsAssignableFrom(t)
				&& t.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Actions != null && f.Actions.Contains(action)))
				?? throw new InvalidOperationException($"No service with the {action} action in {AppAssembly?.GetName().Name}.");
			return ((Android.Accounts.AuthenticatorBinder)Running(type).OnBind(new Intent(action).SetClass(Application.Context, type))).Authenticator;
		}

		// The service of the type, created (OnCreate) when it is not running yet.
		static Service Running(Type type)
		{
			Service service;
			bool created = false;
			lock (gate)
			{
				if (!services.TryGetValue(type, out service))
				{
					services[type] = service = Create<Service>(type);
					created = true;
				}
			}
			if (created)
				service.OnCreate();
			return service;
		}

		internal static bool StopService(Intent intent)
		{
			var type = intent?.ComponentType;
			bool running;
			lock (gate)
				running = type != null && services.ContainsKey(type);
			if (running)
				Post(() => StopNow(type));
			return running;
		}

		internal static void StopService(Service service) => Post(() => StopNow(service.GetType()));

		static void StopNow(Type type)
		{
			Service service;
			lock (gate)
			{
				if (!services.TryGetValue(type, out service))
					return;
				services.Remove(type);
			}
			service.OnDestroy();
		}

		internal static Intent RegisterReceiver(Context context, BroadcastReceiver receiver, IntentFilter filter)
		{
			lock (gate)
				receivers.Add((context, receiver, filter));
			return null;
		}

		internal static void UnregisterReceiver(BroadcastReceiver receiver)
		{
			lock (gate)
			{
				if (receivers.RemoveAll(r => r.Receiver == receiver) == 0)
					throw new Java.Lang.IllegalArgumentException($"Receiver not registered: {receiver}");
			}
		}

		// An explicit intent goes to a new instance of its receiver class; otherwise to the registered
		// receivers whose filter has the action (still registered when the looper delivers it).
		internal static void SendBroadcast(Intent intent)
		{
			if (intent.ComponentType != null && typeof(BroadcastReceiver).IsAssignableFrom(intent.ComponentType))
			{
				Post(() => Create<BroadcastReceiver>(intent.ComponentType).OnReceive(Application.Context, intent));
				return;
			}
			List<(Context Context, BroadcastReceiver Receiver, IntentFilter Filter)> matching;
			lock (gate)
				matching = receivers.Where(r => r.Filter.MatchAction(intent.Action)).ToList();
			foreach (var registration in matching)
			{
				Post(() =>
				{
					lock (gate)
					{
						if (!receivers.Contains(registration))
							return;
					}
					registration.Receiver.OnReceive(registration.Context, intent);
				});
			}
		}
	}

	// The app's resources: numbers and names from its Resource class (nested Id, Layout, String, Menu...),
	// texts from values/*.xml, layouts and menus from layout/ and menu/ under AndroidHost.ResourcesDirectory.
	internal static class HostResources
	{
		internal const string AndroidNs = "http://schemas.android.com/apk/res/android";
		internal const string AppNs = "http://schemas.android.com/apk/res-auto";

		static readonly object gate = new object();
		static readonly Dictionary<string, XElement> documents = new Dictionary<string, XElement>();
		static readonly Dictionary<string, Dictionary<int, string>> names = new Dictionary<string, Dictionary<int, string>>();
		static readonly Dictionary<string, int> generatedIds = new Dictionary<string, int>();
		static Dictionary<string, string> strings;
		static Dictionary<string, Type> viewTypes;
		static int viewTypeAssemblies;
		static Type resourceClass;
		static Assembly resourceAssembly;
		static string packageName;
		static XElement manifestRoot;
		static bool manifestRead;
		static Dictionary<string, string> colors;
		static Dictionary<string, string> dimens;
		static Dictionary<string, XElement> styles;

		static readonly Dictionary<string, string> nestedClasses = new Dictionary<string, string>
		{
			["id"] = "Id", ["layout"] = "Layout", ["string"] = "String", ["menu"] = "Menu", ["drawable"] = "Drawable",
			["mipmap"] = "Mipmap", ["anim"] = "Animation", ["animator"] = "Animator", ["color"] = "Color", ["dimen"] = "Dimension",
			["style"] = "Style", ["raw"] = "Raw", ["xml"] = "Xml", ["attr"] = "Attribute", ["array"] = "Array",
			["bool"] = "Boolean", ["integer"] = "Integer",
		};

		internal static void Forget()
		{
			lock (gate)
			{
				documents.Clear();
				strings = null;
				colors = null;
				dimens = null;
				styles = null;
			}
		}

		static string Folder => AndroidHost.ResourcesDirectory ?? Path.Combine(AppContext.BaseDirectory, "Resources");

		internal static string PackageName
		{
			get
			{
				packageName ??= ManifestRoot?.Attribute("package")?.Value ?? AndroidHost.AppAssembly?.GetName().Name?.ToLowerInvariant() ?? "app";
				return packageName;
			}
		}

		// Properties/AndroidManifest.xml in the output (null when there is none).
		static XElement ManifestRoot
		{
			get
			{
				if (!manifestRead)
				{
					string manifest = Path.Combine(AppContext.BaseDirectory, "Properties", "AndroidManifest.xml");
					manifestRoot = File.Exists(manifest) ? XDocument.Load(manifest).Root : null;
					manifestRead = true;
				}
				return manifestRoot;
			}
		}

		// An android: attribute of the manifest's root (versionCode, versionName), null when not there.
		internal static string ManifestAttribute(string name) => ManifestRoot?.Attribute(XName.Get(name, AndroidNs))?.Value;

		// The app's Resource class: in AppAssembly, else in any loaded assembly other than the stand-in
		// (a nested Id or Layout class tells it from others).
		static Type ResourceClass
		{
			get
			{
				if (resourceClass != null && (AndroidHost.AppAssembly == null || resourceClass.Assembly == AndroidHost.AppAssembly || resourceAssembly == AndroidHost.AppAssembly))
					return resourceClass;
				resourceAssembly = AndroidHost.AppAssembly;
				var candidates = new[] { AndroidHost.AppAssembly }.Where(a => a != null).Concat(AppAssemblies());
				resourceClass = candidates.SelectMany(Types).FirstOrDefault(t => t.Name == "Resource" && (t.GetNestedType("Id") != null || t.GetNestedType("Layout") != null));
				lock (gate)
					names.Clear();
				return resourceClass;
			}
		}

		static IEnumerable<Assembly> AppAssemblies() => AppDomain.CurrentDomain.GetAssemblies().Where(a => a != typeof(HostResources).Assembly && !a.IsDynamic && !IsFramework(a.GetName().Name));

		static bool IsFramework(string name) => name.StartsWith("System") || name.StartsWith("Microsoft") || name.StartsWith("xunit") || name == "mscorlib" || name == "netstandard" || name.StartsWith("testhost");

		internal static IEnumerable<Type> Types(Assembly assembly)
		{
			try
			{
				return assembly.GetTypes();
			}
			catch (ReflectionTypeLoadException e)
			{
				return e.Types.Where(t => t != null);
			}
		}

		static string Nested(string kind) => kind != null && nestedClasses.TryGetValue(kind, out var nested) ? nested : kind;

		// Resource.<Kind>.<name>, 0 when there is none (as GetIdentifier answers).
		internal static int Value(string kind, string name)
		{
			var nested = ResourceClass?.GetNestedType(Nested(kind));
			var field = nested?.GetField(name, BindingFlags.Public | BindingFlags.Static)
				?? nested?.GetFields(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
			return field?.GetValue(null) is int value ? value : 0;
		}

		// The name of a number in Resource.<Kind> (ids also from those the layouts made up).
		internal static string Name(string kind, int value)
		{
			lock (gate)
			{
				if (!names.TryGetValue(kind, out var map))
				{
					map = new Dictionary<int, string>();
					var nested = ResourceClass?.GetNestedType(Nested(kind));
					foreach (var field in nested?.GetFields(BindingFlags.Public | BindingFlags.Static) ?? new FieldInfo[0])
					{
						if (field.GetValue(null) is int number)
							map.TryAdd(number, field.Name);
					}
					names[kind] = map;
				}
				if (map.TryGetValue(value, out var name))
					return name;
				if (kind != "Id")
					return null;
				var android = typeof(Android.Resource.Id).GetFields().FirstOrDefault(f => (int)f.GetValue(null) == value);
				return android != null ? "android:" + android.Name.ToLowerInvariant() : generatedIds.FirstOrDefault(p => p.Value == value).Key;
			}
		}

		// "@+id/x", "@id/x", "@android:id/x": Resource.Id.x, or a number made up for an id the class lacks.
		internal static int IdFor(string reference)
		{
			string name = reference.Substring(reference.IndexOf('/') + 1);
			if (reference.StartsWith("@android:"))
			{
				var field = typeof(Android.Resource.Id).GetFields().FirstOrDefault(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
				if (field != null)
					return (int)field.GetValue(null);
				name = "android:" + name;
			}
			else
			{
				int value = Value("id", name);
				if (value != 0)
					return value;
			}
			lock (gate)
			{
				if (!generatedIds.TryGetValue(name, out var id))
					generatedIds[name] = id = 0x7EFF0001 + generatedIds.Count;
				return id;
			}
		}

		// "@type/name" to its number (0 when the Resource class has none).
		internal static int Reference(string value)
		{
			if (value == null || !value.StartsWith("@"))
				return 0;
			int slash = value.IndexOf('/');
			string kind = value.Substring(1, slash - 1).TrimStart('+');
			return kind == "id" ? IdFor(value) : Value(kind, value.Substring(slash + 1));
		}

		// An attribute's text: "@string/x" is looked up, other text is kept.
		internal static string Text(string value)
		{
			if (value == null)
				return null;
			if (value.StartsWith("@string/"))
				return StringNamed(value.Substring(8));
			if (value.StartsWith("@android:string/"))
				return value.Substring(16);
			return Unescape(value);
		}

		// An [Activity(Label)]: its text when the label is a string the app has, else as written.
		internal static string Label(string value)
		{
			if (value == null || !value.StartsWith("@string/"))
				return value;
			LoadValues();
			return strings.TryGetValue(value.Substring(8), out var text) ? text : value;
		}

		internal static ViewStates? Visibility(string value) => value switch
		{
			"visible" => ViewStates.Visible,
			"invisible" => ViewStates.Invisible,
			"gone" => ViewStates.Gone,
			_ => null,
		};

		// The platform's own strings (android.R.string) that the app reads, with Android's English text.
		static readonly Dictionary<int, string> platformStrings = new Dictionary<int, string>
		{
			[Android.Resource.String.DialogAlertTitle] = "Alert",
		};

		internal static string String(int id)
		{
			if (platformStrings.TryGetValue(id, out var platform))
				return platform;
			string name = Name("String", id) ?? throw new Resources.NotFoundException($"String resource ID #0x{id:x}");
			return StringNamed(name);
		}

		static string StringNamed(string name)
		{
			LoadValues();
			return strings.TryGetValue(name, out var text) ? text : throw new Resources.NotFoundException($"String resource {name} is not in values/");
		}

		static void LoadValues()
		{
			lock (gate)
			{
				if (strings != null)
					return;
				strings = new Dictionary<string, string>();
				colors = new Dictionary<string, string>();
				dimens = new Dictionary<string, string>();
				styles = new Dictionary<string, XElement>();
				string folder = Path.Combine(Folder, "values");
				if (!Directory.Exists(folder))
					return;
				foreach (var file in Directory.GetFiles(folder, "*.xml"))
				{
					var root = XDocument.Load(file).Root;
					foreach (var element in root.Elements("string"))
						strings[(string)element.Attribute("name")] = Unescape(element.Value);
					foreach (var element in root.Elements("color"))
						colors[(string)element.Attribute("name")] = element.Value.Trim();
					foreach (var element in root.Elements("dimen"))
						dimens[(string)element.Attribute("name")] = element.Value.Trim();
					foreach (var element in root.Elements("style"))
						styles[(string)element.Attribute("name")] = element;
				}
			}
		}

		// Whether the activity's theme ([Activity(Theme)], else the manifest's application theme) gives the
		// window an action bar: a style of values/ goes by its parent; of the platform's themes, those named
		// NoActionBar have none.
		internal static bool ThemeHasActionBar(Type activity)
		{
			string theme = activity.GetCustomAttribute<ActivityAttribute>()?.Theme ?? ManifestRoot?.Element("application")?.Attribute(XName.Get("theme", AndroidNs))?.Value;
			LoadValues();
			for (string name = theme?.Substring(theme.IndexOf('/') + 1); name != null; name = (string)styles[name].Attribute("parent"))
			{
				if (!styles.ContainsKey(name))
					return !name.Contains("NoActionBar");
			}
			return false;
		}

		// A <color> of values/: "#RGB", "#ARGB", "#RRGGBB" or "#AARRGGBB" (or "@color/x") as ARGB.
		internal static int Color(int id)
		{
			string name = Name("Color", id) ?? throw new Resources.NotFoundException($"Color resource ID #0x{id:x}");
			return ColorNamed(name);
		}

		// An attribute's color: "#..." as written, or "@color/x" from values/.
		internal static int ColorValue(string value) => value.StartsWith("@color/") ? ColorNamed(value.Substring(7)) : ParseColor(value, value);

		static int ColorNamed(string name)
		{
			LoadValues();
			for (int depth = 0; depth < 10; depth++)
			{
				if (!colors.TryGetValue(name, out var value))
					break;
				if (value.StartsWith("@color/"))
				{
					name = value.Substring(7);
					continue;
				}
				return ParseColor(name, value);
			}
			throw new Resources.NotFoundException($"Color resource {name} is not in values/");
		}

		static int ParseColor(string name, string value)
		{
			string hex = value.TrimStart('#');
			if (hex.Length == 3 || hex.Length == 4)
				hex = string.Concat(hex.Select(c => new string(c, 2)));
			if (hex.Length == 6)
				hex = "FF" + hex;
			if (value.StartsWith("#") && hex.Length == 8 && uint.TryParse(hex, System.Globalization.NumberStyles.HexNumber, null, out var argb))
				return unchecked((int)argb);
			throw new Resources.NotFoundException($"Color resource {name} is not a color: {value}");
		}

		// layout_width/layout_height: match_parent/fill_parent -1, wrap_content -2, else pixels; null when
		// not given or not understood.
		internal static int? LayoutSize(string value) => value switch
		{
			null => null,
			"match_parent" or "fill_parent" => ViewGroup.LayoutParams.MatchParent,
			"wrap_content" => ViewGroup.LayoutParams.WrapContent,
			_ => Pixels(value),
		};

		// "16dp", "16dip", "14sp", "3px" or "@dimen/x" in whole pixels at the display's density.
		internal static int? Pixels(string value) => Dimension(value) is float pixels ? (int)Math.Round(pixels) : null;

		// The same in pixels, unrounded; null when not understood.
		internal static float? Dimension(string value)
		{
			if (value.StartsWith("@dimen/"))
			{
				LoadValues();
				return dimens.TryGetValue(value.Substring(7), out var dimen) && !dimen.StartsWith("@") ? Dimension(dimen) : null;
			}
			var match = System.Text.RegularExpressions.Regex.Match(value, @"^(-?[0-9]*\.?[0-9]+)(dp|dip|sp|px)$");
			if (!match.Success)
				return null;
			float number = float.Parse(match.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
			if (match.Groups[2].Value != "px")
				number *= Resources.System.DisplayMetrics.Density;
			return number;
		}

		// A <dimen> of values/ by its Resource.Dimension number, in pixels.
		internal static float DimensionOf(int id)
		{
			string name = Name("Dimension", id) ?? throw new Resources.NotFoundException($"Dimension resource ID #0x{id:x}");
			return Dimension("@dimen/" + name) ?? throw new Resources.NotFoundException($"Dimension resource {name} is not a dimension in values/");
		}

		// Android's escapes in string values: surrounding quotes, \n, \t, \', \", \@, \?.
		static string Unescape(string text)
		{
			if (text.Length >= 2 && text[0] == '"' && text[text.Length - 1] == '"')
				text = text.Substring(1, text.Length - 2);
			if (!text.Contains('\\'))
				return text;
			var result = new StringBuilder();
			for (int n = 0; n < text.Length; n++)
			{
				if (text[n] != '\\' || n + 1 == text.Length)
				{
					result.Append(text[n]);
					continue;
				}
				char next = text[++n];
				result.Append(next == 'n' ? '\n' : next == 't' ? '\t' : next);
			}
			return result.ToString();
		}

		internal static XElement Layout(int id) => Document("layout", Name("Layout", id) ?? throw new Resources.NotFoundException($"Resource ID #0x{id:x} is not a layout of {ResourceClass?.FullName ?? "the app's Resource class (none found)"}"));
		internal static XElement Animation(int id) => Document("anim", Name("Animation", id) ?? throw new Resources.NotFoundException($"Resource ID #0x{id:x} is not an animation of {ResourceClass?.FullName ?? "the app's Resource class (none found)"}"));
		internal static XElement Menu(int id) => Document("menu", Name("Menu", id) ?? throw new Resources.NotFoundException($"Resource ID #0x{id:x} is not a menu of {ResourceClass?.FullName ?? "the app's Resource class (none found)"}"));

		// Resources/<folder>/<name>.xml; the name matches ignoring case, as Xamarin lower-cases resource files.
		static XElement Document(string folder, string name)
		{
			string directory = Path.Combine(Folder, folder);
			string path = Path.Combine(directory, name + ".xml");
			if (!File.Exists(path) && Directory.Exists(directory))
				path = Directory.GetFiles(directory, "*.xml").FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase)) ?? path;
			lock (gate)
			{
				if (documents.TryGetValue(path, out var root))
					return root;
				if (!File.Exists(path))
					throw new Resources.NotFoundException($"Resources/{folder}/{name}.xml is not in {Folder}");
				root = XDocument.Load(path, LoadOptions.SetLineInfo | LoadOptions.SetBaseUri).Root;
				documents[path] = root;
				return root;
			}
		}

		internal static string FileOf(XElement element) => string.IsNullOrEmpty(element.BaseUri) ? "?" : Path.GetFileName(new Uri(element.BaseUri).LocalPath);

		// A layout element's class: bare names are android.widget/android.view classes; androidx.*, com.google.*
		// and the app's own names match the C# full name ignoring case; last, a unique simple name in the app.
		internal static Type ViewType(string name)
		{
			lock (gate)
			{
				var assemblies = new[] { typeof(HostResources).Assembly }.Concat(AppAssemblies()).Append(AndroidHost.AppAssembly).Where(a => a != null).Distinct().ToList();
				if (viewTypes == null || viewTypeAssemblies != assemblies.Count)
				{
					viewTypes = new Dictionary<string, Type>();
					foreach (var type in assemblies.SelectMany(Types).Where(t => typeof(View).IsAssignableFrom(t) && !t.IsAbstract))
						viewTypes.TryAdd(type.FullName.Replace('+', '.').ToLowerInvariant(), type);
					viewTypeAssemblies = assemblies.Count;
				}
				string lower = name.ToLowerInvariant();
				var candidates = !lower.Contains('.')
					? new[] { "android.widget." + lower, "android.views." + lower, "android.webkit." + lower }
					: new[] { lower, lower.StartsWith("com.google.android.gms.") ? "android.gms." + lower.Substring("com.google.android.gms.".Length) : lower.StartsWith("com.") ? lower.Substring(4) : lower };
				foreach (var candidate in candidates)
				{
					if (viewTypes.TryGetValue(candidate, out var type))
						return type;
				}
				string simple = "." + lower.Substring(lower.LastIndexOf('.') + 1);
				var matches = viewTypes.Where(p => p.Key.EndsWith(simple) && p.Value.Assembly != typeof(HostResources).Assembly).Select(p => p.Value).ToList();
				return matches.Count == 1 ? matches[0] : null;
			}
		}

		// A class of the app by its full name (for <fragment android:name>), ignoring case.
		internal static Type AppType(string name)
		{
			var assemblies = new[] { AndroidHost.AppAssembly }.Where(a => a != null).Concat(AppAssemblies());
			foreach (var assembly in assemblies)
			{
				var type = assembly.GetType(name, false, true);
				if (type != null)
					return type;
			}
			return null;
		}
	}
}
