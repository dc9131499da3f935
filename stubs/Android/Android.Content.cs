// Stand-in for Android.Content: Context as a plain Java object, Intent with its target class and
// in-memory extras (values set are values read).
using System;
using System.Collections.Generic;
using Android.OS;
using Java.IO;

namespace Android.Content
{
	public class Context : Java.Lang.Object
	{
	}

	public class Intent : Java.Lang.Object
	{
		readonly Dictionary<string, object> extras = new Dictionary<string, object>();

		public Intent()
		{
		}

		public Intent(Context packageContext, Type type)
		{
			ComponentType = type;
		}

		// The class this intent starts (Android keeps it as a ComponentName).
		public Type ComponentType { get; }

		public bool HasExtra(string name) => name != null && extras.ContainsKey(name);

		public Intent PutExtra(string name, string value) => Put(name, value);
		public Intent PutExtra(string name, bool value) => Put(name, value);
		public Intent PutExtra(string name, int value) => Put(name, value);
		public Intent PutExtra(string name, long value) => Put(name, value);
		public Intent PutExtra(string name, IParcelable value) => Put(name, value);
		public Intent PutExtra(string name, ISerializable value) => Put(name, value);

		public string GetStringExtra(string name) => Get<string>(name, null);
		public bool GetBooleanExtra(string name, bool defaultValue) => Get(name, defaultValue);
		public int GetIntExtra(string name, int defaultValue) => Get(name, defaultValue);
		public long GetLongExtra(string name, long defaultValue) => Get(name, defaultValue);
		public Java.Lang.Object GetParcelableExtra(string name) => Get<Java.Lang.Object>(name, null);
		public ISerializable GetSerializableExtra(string name) => Get<ISerializable>(name, null);

		Intent Put(string name, object value)
		{
			extras[name] = value;
			return this;
		}

		T Get<T>(string name, T defaultValue) => name != null && extras.TryGetValue(name, out var value) && value is T typed ? typed : defaultValue;
	}
}
