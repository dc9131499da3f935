// Stand-in for Android.Content: Context (its calls go to the host in Android.Host.cs), Intent with its
// target class, data and in-memory extras (values set are values read), receivers and filters, in-memory
// SharedPreferences, the dialog listener contract, and the Res/PM types the app's attributes, resource
// reads and version look-ups name (PackageManager answers the app's own package from its manifest).
// Context.Theme.ObtainStyledAttributes gives a TypedArray over the XML attributes of the element a view
// is inflated from: the ids of the styleable are looked up by name (the app's Resource.Attribute for
// app: attributes, Android.Resource.Attribute for android: ones).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Java.IO;

namespace Android.Content
{
	public class Context : Java.Lang.Object
	{
		public Context()
		{
		}

		protected Context(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public virtual Context ApplicationContext => Application.Context;
		public virtual string PackageName => HostResources.PackageName;
		public virtual Resources Resources => Resources.System;
		public Resources.Theme Theme => Resources.Themes;
		public Looper MainLooper => Looper.MainLooper;
		public ContentResolver ContentResolver => ContentResolver.Instance;
		public PackageManager PackageManager => new PackageManager(PackageName);

		// Folders under AndroidHost.FilesDirectory, made when asked for.
		public Java.IO.File CacheDir => AndroidHost.AppFolder("cache");
		public Java.IO.File GetExternalFilesDir(string type) => AndroidHost.AppFolder(type == null ? "external/files" : "external/files/" + type);

		public string GetString(int resId) => Resources.GetString(resId);

		public const string ConnectivityService = "connectivity";
		public const string InputMethodService = "input_method";
		public const string DownloadService = "download";
		public const string NotificationService = "notification";
		public const string ActivityService = "activity";

		// The system services the app asks for: the network (up unless a test takes it down), the
		// soft keyboard, downloads, the notification tray and the activity manager.
		public virtual Java.Lang.Object GetSystemService(string name) =>
			name == ConnectivityService ? new Android.Net.ConnectivityManager() :
			name == InputMethodService ? new Android.Views.InputMethods.InputMethodManager() :
			name == DownloadService ? new Android.App.DownloadManager() :
			name == NotificationService ? new Android.App.NotificationManager() :
			name == ActivityService ? new Android.App.ActivityManager() : null;

		public ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => AndroidHost.Preferences(name);

		public virtual void StartActivity(Intent intent) => AndroidHost.StartActivity(this, intent, -1, null);
		public void StartActivity(Type type) => StartActivity(new Intent(this, type));

		public virtual ComponentName StartService(Intent service) => AndroidHost.StartService(service);
		public virtual bool StopService(Intent service) => AndroidHost.StopService(service);

		public virtual void SendBroadcast(Intent intent) => AndroidHost.SendBroadcast(intent);
		public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) => AndroidHost.RegisterReceiver(this, receiver, filter);
		public virtual void UnregisterReceiver(BroadcastReceiver receiver) => AndroidHost.UnregisterReceiver(receiver);
	}

	[Flags]
	public enum ActivityFlags
	{
		GrantReadUriPermission = 0x1,
		ClearTask = 0x8000,
		NoAnimation = 0x10000,
		ReorderToFront = 0x20000,
		ExcludeFromRecents = 0x800000,
		ForwardResult = 0x2000000,
		ClearTop = 0x4000000,
		MultipleTask = 0x8000000,
		NewTask = 0x10000000,
		SingleTop = 0x20000000,
		NoHistory = 0x40000000,
	}

	public enum FileCreationMode
	{
		Private = 0,
		WorldReadable = 1,
		WorldWriteable = 2,
		MultiProcess = 4,
		Append = 32768,
	}

	public class ComponentName : Java.Lang.Object
	{
		public ComponentName(Context context, Type type)
		{
			Type = type;
			PackageName = context?.PackageName ?? HostResources.PackageName;
		}

		internal Type Type { get; }
		public string PackageName { get; }
	}

	public class ActivityNotFoundException : Java.Lang.RuntimeException
	{
		public ActivityNotFoundException(string message) : base(message)
		{
		}
	}

	public class ContentResolver : Java.Lang.Object
	{
		internal static readonly ContentResolver Instance = new ContentResolver();

		ContentResolver()
		{
		}
	}

	public class Intent : Java.Lang.Object, Android.OS.IParcelable
	{
		public const string ActionView = "android.intent.action.VIEW";
		public const string CategoryDefault = "android.intent.category.DEFAULT";
		public const string CategoryBrowsable = "android.intent.category.BROWSABLE";

		readonly Bundle extras = new Bundle();

		public Intent()
		{
		}

		public Intent(string action) => Action = action;

		public Intent(string action, Android.Net.Uri uri)
		{
			Action = action;
			Data = uri;
		}

		public Intent(Context packageContext, Type type) => ComponentType = type;

		// The class this intent starts (Android keeps it as a ComponentName).
		public Type ComponentType { get; private set; }
		public string Action { get; set; }
		public Android.Net.Uri Data { get; set; }

		public Intent SetData(Android.Net.Uri data)
		{
			Data = data;
			return this;
		}
		public ActivityFlags Flags { get; private set; }

		public Intent SetAction(string action)
		{
			Action = action;
			return this;
		}

		public Intent SetClass(Context packageContext, Type type)
		{
			ComponentType = type;
			return this;
		}

		public Intent SetFlags(ActivityFlags flags)
		{
			Flags = flags;
			return this;
		}

		public Intent AddFlags(ActivityFlags flags)
		{
			Flags |= flags;
			return this;
		}

		// A copy, or null when the intent has no extras, as on Android.
		public Bundle Extras => extras.IsEmpty ? null : new Bundle(extras);

		public Intent PutExtra(string name, string value) => Put(name, value);
		public Intent PutExtra(string name, bool value) => Put(name, value);
		public Intent PutExtra(string name, int value) => Put(name, value);
		public Intent PutExtra(string name, long value) => Put(name, value);
		public Intent PutExtra(string name, double value) => Put(name, value);
		public Intent PutExtra(string name, string[] value) => Put(name, value);
		public Intent PutExtra(string name, Bundle value) => Put(name, value);
		public Intent PutExtra(string name, IParcelable value) => Put(name, value);
		public Intent PutExtra(string name, ISerializable value) => Put(name, value);

		public string GetStringExtra(string name) => Get<string>(name, null);
		public bool GetBooleanExtra(string name, bool defaultValue) => Get(name, defaultValue);
		public int GetIntExtra(string name, int defaultValue) => Get(name, defaultValue);
		public long GetLongExtra(string name, long defaultValue) => Get(name, defaultValue);
		public string[] GetStringArrayExtra(string name) => Get<string[]>(name, null);
		public Java.Lang.Object GetParcelableExtra(string name) => Get<Java.Lang.Object>(name, null);
		public ISerializable GetSerializableExtra(string name) => Get<ISerializable>(name, null);

		Intent Put(string name, object value)
		{
			extras.Put(name, value);
			return this;
		}

		T Get<T>(string name, T defaultValue) => extras.Get(name) is T typed ? typed : defaultValue;

		public string Type { get; private set; }

		public Intent SetDataAndType(Android.Net.Uri data, string type)
		{
			Data = data;
			Type = type;
			return this;
		}

		public const string ActionSend = "android.intent.action.SEND";
		public const string ActionChooser = "android.intent.action.CHOOSER";
		public const string ExtraSubject = "android.intent.extra.SUBJECT";
		public const string ExtraText = "android.intent.extra.TEXT";
		public const string ExtraTitle = "android.intent.extra.TITLE";

		public const string ActionDial = "android.intent.action.DIAL";

		public const string ActionGetContent = "android.intent.action.GET_CONTENT";

		public Intent SetType(string type)
		{
			Type = type;
			return this;
		}

		// The system's chooser under its title (the stand-in has no handlers to choose from).
		public static Intent CreateChooser(Intent target, string title) => new Intent(ActionChooser).PutExtra(ExtraTitle, title);

		public int DescribeContents() => 0;

		public void WriteToParcel(Android.OS.Parcel dest, [GeneratedEnum] Android.OS.ParcelableWriteFlags flags)
		{
		}

		public Intent PutExtra(string name, Android.Net.Uri value) => Put(name, value);
	}

	public abstract class BroadcastReceiver : Java.Lang.Object
	{
		protected BroadcastReceiver()
		{
		}

		protected BroadcastReceiver(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public abstract void OnReceive(Context context, Intent intent);
	}

	public class IntentFilter : Java.Lang.Object
	{
		readonly List<string> actions = new List<string>();

		public IntentFilter()
		{
		}

		public IntentFilter(string action) => AddAction(action);

		public int Priority { get; set; }

		public void AddAction(string action) => actions.Add(action);
		public bool MatchAction(string action) => action != null && actions.Contains(action);
	}

	public interface IDialogInterface : IJavaObject
	{
		void Cancel();
		void Dismiss();
	}

	public interface IDialogInterfaceOnClickListener : IJavaObject
	{
		void OnClick(IDialogInterface dialog, int which);
	}

	public interface IDialogInterfaceOnShowListener : IJavaObject
	{
		void OnShow(IDialogInterface dialog);
	}

	// Which: a DialogButtonType value, or the index of the item clicked.
	public class DialogClickEventArgs : EventArgs
	{
		public DialogClickEventArgs(int which) => Which = which;

		public int Which { get; }
	}

	public enum DialogButtonType
	{
		Neutral = -3,
		Negative = -2,
		Positive = -1,
	}

	public interface ISharedPreferences : IJavaObject
	{
		IDictionary<string, object> All { get; }
		bool Contains(string key);
		ISharedPreferencesEditor Edit();
		bool GetBoolean(string key, bool defValue);
		float GetFloat(string key, float defValue);
		int GetInt(string key, int defValue);
		long GetLong(string key, long defValue);
		string GetString(string key, string defValue);
		ICollection<string> GetStringSet(string key, ICollection<string> defValues);
	}

	public interface ISharedPreferencesEditor : IJavaObject
	{
		void Apply();
		ISharedPreferencesEditor Clear();
		bool Commit();
		ISharedPreferencesEditor PutBoolean(string key, bool value);
		ISharedPreferencesEditor PutFloat(string key, float value);
		ISharedPreferencesEditor PutInt(string key, int value);
		ISharedPreferencesEditor PutLong(string key, long value);
		ISharedPreferencesEditor PutString(string key, string value);
		ISharedPreferencesEditor PutStringSet(string key, ICollection<string> values);
		ISharedPreferencesEditor Remove(string key);
	}

	// In memory. A value read as another type throws ClassCastException, as on Android.
	sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public IDictionary<string, object> All
		{
			get
			{
				lock (values)
					return new Dictionary<string, object>(values);
			}
		}

		public bool Contains(string key)
		{
			lock (values)
				return values.ContainsKey(key);
		}

		public ISharedPreferencesEditor Edit() => new Editor(this);
		public bool GetBoolean(string key, bool defValue) => Get(key, defValue);
		public float GetFloat(string key, float defValue) => Get(key, defValue);
		public int GetInt(string key, int defValue) => Get(key, defValue);
		public long GetLong(string key, long defValue) => Get(key, defValue);
		public string GetString(string key, string defValue) => Get(key, defValue);
		public ICollection<string> GetStringSet(string key, ICollection<string> defValues) => Get(key, defValues);

		T Get<T>(string key, T defValue)
		{
			lock (values)
			{
				if (key == null || !values.TryGetValue(key, out var value))
					return defValue;
				if (value is T typed)
					return typed;
				throw new Java.Lang.ClassCastException($"{value.GetType().Name} cannot be cast to {typeof(T).Name}");
			}
		}

		// Changes are kept until Apply or Commit; Clear goes first, then the puts and removes.
		sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
		{
			readonly SharedPreferences owner;
			readonly Dictionary<string, object> changes = new Dictionary<string, object>();
			bool clear;

			public Editor(SharedPreferences owner) => this.owner = owner;

			public void Apply() => Commit();

			public bool Commit()
			{
				lock (owner.values)
				{
					if (clear)
						owner.values.Clear();
					foreach (var change in changes)
					{
						if (change.Value == null)
							owner.values.Remove(change.Key);
						else
							owner.values[change.Key] = change.Value;
					}
				}
				changes.Clear();
				clear = false;
				return true;
			}

			public ISharedPreferencesEditor Clear()
			{
				clear = true;
				return this;
			}

			public ISharedPreferencesEditor PutBoolean(string key, bool value) => Put(key, value);
			public ISharedPreferencesEditor PutFloat(string key, float value) => Put(key, value);
			public ISharedPreferencesEditor PutInt(string key, int value) => Put(key, value);
			public ISharedPreferencesEditor PutLong(string key, long value) => Put(key, value);
			public ISharedPreferencesEditor PutString(string key, string value) => Put(key, value);
			public ISharedPreferencesEditor PutStringSet(string key, ICollection<string> values) => Put(key, values?.ToList());
			public ISharedPreferencesEditor Remove(string key) => Put(key, null);

			ISharedPreferencesEditor Put(string key, object value)
			{
				changes[key] = value;
				return this;
			}
		}
	}
}

namespace Android.Content.Res
{
	// Strings and names come from the app's values/*.xml and its Resource class (Android.Host.cs).
	public class Resources : Java.Lang.Object
	{
		public static Resources System { get; } = new Resources();

		// The stand-in's screen has density 1: a dp is a pixel.
		public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();

		public string GetString(int id) => HostResources.String(id);

		// The platform's colors the app names (Android.Resource.Color) as ARGB.
		static readonly Dictionary<int, int> platformColors = new Dictionary<int, int>
		{
			[Android.Resource.Color.White] = unchecked((int)0xFFFFFFFF),
		};

		internal Theme Themes { get; } = new Theme();

		// For ContextCompat and AppCompatResources: a drawable (or mipmap) the app's Resource class names;
		// a color resource gives a ColorDrawable of that color.
		internal Android.Graphics.Drawables.Drawable GetDrawable(int id)
		{
			if (HostResources.Name("Drawable", id) != null || HostResources.Name("Mipmap", id) != null)
				return new Android.Graphics.Drawables.Drawable(id);
			if (platformColors.ContainsKey(id) || HostResources.Name("Color", id) != null)
				return new Android.Graphics.Drawables.ColorDrawable(new Android.Graphics.Color(GetColor(id)));
			throw new NotFoundException($"Resource ID #0x{id:x} is not a drawable");
		}

		// For ContextCompat: a <color> of values/*.xml (or of the platform) as ARGB.
		internal int GetColor(int id) => platformColors.TryGetValue(id, out var color) ? color : HostResources.Color(id);

		// A <dimen> of values/*.xml in pixels, rounded (at least 1 when not 0).
		public int GetDimensionPixelSize(int id) => TypedArray.PixelSize(HostResources.DimensionOf(id));

		// A <dimen> of values/*.xml in pixels.
		public float GetDimension(int id) => HostResources.DimensionOf(id);

		public class Theme : Java.Lang.Object
		{
			internal Theme()
			{
			}

			// The style arguments change nothing: only the element's own attributes are read.
			public TypedArray ObtainStyledAttributes(Android.Util.IAttributeSet set, int[] attrs, int defStyleAttr, int defStyleRes) => new TypedArray(set, attrs);
		}

		public class NotFoundException : Java.Lang.RuntimeException
		{
			public NotFoundException(string message) : base(message)
			{
			}
		}
	}

	// One color for every state.
	public class ColorStateList : Java.Lang.Object
	{
		internal ColorStateList(int color) => DefaultColor = color;

		internal int DefaultColor { get; }

		public static ColorStateList ValueOf(Android.Graphics.Color color) => new ColorStateList(color.ToArgb());
	}

	// The values of a styleable's attributes on one element. An index is a position in the styleable's
	// array; GetIndex(i) gives the indexes of the attributes the element has, in array order.
	public class TypedArray : Java.Lang.Object
	{
		readonly string[] values;
		readonly List<int> present = new List<int>();

		internal TypedArray(Android.Util.IAttributeSet set, int[] attrs)
		{
			values = new string[attrs.Length];
			for (int n = 0; n < attrs.Length; n++)
			{
				values[n] = set == null ? null : Read(set, attrs[n]);
				if (values[n] != null)
					present.Add(n);
			}
		}

		public int IndexCount => present.Count;

		public int GetIndex(int at) => present[at];

		public string GetString(int index) => HostResources.Text(values[index]);
		public string GetText(int index) => GetString(index);

		public bool GetBoolean(int index, bool defValue) => bool.TryParse(values[index], out var value) ? value : defValue;

		public int GetInt(int index, int defValue)
		{
			string value = values[index];
			if (value == null)
				return defValue;
			if (value.StartsWith("0x") && int.TryParse(value.Substring(2), System.Globalization.NumberStyles.HexNumber, null, out var hex))
				return hex;
			return int.TryParse(value, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out var number) ? number : defValue;
		}

		public int GetColor(int index, int defValue) => values[index] == null ? defValue : HostResources.ColorValue(values[index]);

		public ColorStateList GetColorStateList(int index) => values[index] == null ? null : new ColorStateList(HostResources.ColorValue(values[index]));

		public float GetDimension(int index, float defValue) => values[index] == null ? defValue : HostResources.Dimension(values[index]) ?? defValue;

		public int GetDimensionPixelSize(int index, int defValue) => values[index] == null ? defValue : HostResources.Dimension(values[index]) is float pixels ? PixelSize(pixels) : defValue;

		// A reference ("@drawable/x") as its number; defValue when the value is not one.
		public int GetResourceId(int index, int defValue)
		{
			int id = HostResources.Reference(values[index]);
			return id != 0 ? id : defValue;
		}

		internal static int PixelSize(float pixels)
		{
			int size = (int)(pixels >= 0 ? pixels + 0.5f : pixels - 0.5f);
			return size == 0 && pixels != 0 ? (pixels > 0 ? 1 : -1) : size;
		}

		// An app attribute (Resource.Attribute) under app:, a platform one (Android.Resource.Attribute) under android:.
		static string Read(Android.Util.IAttributeSet set, int attr)
		{
			string app = HostResources.Name("Attribute", attr);
			if (app != null)
				return set.GetAttributeValue(HostResources.AppNs, app);
			var platform = typeof(Android.Resource.Attribute).GetFields().FirstOrDefault(f => (int)f.GetValue(null) == attr);
			if (platform == null)
				return null;
			return set.GetAttributeValue(HostResources.AndroidNs, char.ToLowerInvariant(platform.Name[0]) + platform.Name.Substring(1));
		}
	}
	// The device's configuration as a fragment is told of a change to it.
	public class Configuration : Java.Lang.Object
	{
		public Orientation Orientation { get; set; }
	}

	public enum Orientation
	{
		Undefined = 0,
		Portrait = 1,
		Landscape = 2,
		Square = 3,
	}
}

namespace Android.Content.PM
{
	public enum Permission
	{
		Denied = -1,
		Granted = 0,
	}

	[Flags]
	public enum PackageInfoFlags
	{
		Activities = 1,
		MetaData = 128,
	}

	// Knows the app's own package only: its version comes from the manifest's versionCode and versionName.
	public class PackageManager : Java.Lang.Object
	{
		readonly string packageName;

		internal PackageManager(string packageName) => this.packageName = packageName;

		public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
		{
			if (packageName == null || packageName != this.packageName)
				throw new NameNotFoundException(packageName);
			var code = HostResources.ManifestAttribute("versionCode");
			return new PackageInfo(packageName, HostResources.ManifestAttribute("versionName"), long.TryParse(code, out var number) ? number : 0);
		}

		public class NameNotFoundException : Java.Lang.Exception
		{
			public NameNotFoundException(string name) : base(name)
			{
			}
		}
	}

	public class PackageInfo : Java.Lang.Object
	{
		internal PackageInfo(string packageName, string versionName, long versionCode)
		{
			PackageName = packageName;
			VersionName = versionName;
			LongVersionCode = versionCode;
		}

		public string PackageName { get; }
		public string VersionName { get; }
		public long LongVersionCode { get; }
	}

	public enum LaunchMode
	{
		Multiple = 0,
		SingleTop = 1,
		SingleTask = 2,
		SingleInstance = 3,
	}
}
