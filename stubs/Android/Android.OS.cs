// Stand-in for Android.OS: the Parcelable contract the binding implements, and an in-memory Bundle.
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Android.OS
{
	public interface IParcelable : IJavaObject
	{
		int DescribeContents();
		void WriteToParcel(Parcel dest, [GeneratedEnum] ParcelableWriteFlags flags);
	}

	public interface IParcelableCreator : IJavaObject
	{
	}

	[Flags]
	public enum ParcelableWriteFlags
	{
		None = 0,
		ReturnValue = 1,
	}

	public class Parcel : Java.Lang.Object
	{
	}

	// Values set are values read.
	public class Bundle : Java.Lang.Object
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public bool ContainsKey(string key) => values.ContainsKey(key);

		public void PutString(string key, string value) => values[key] = value;
		public void PutInt(string key, int value) => values[key] = value;
		public void PutLong(string key, long value) => values[key] = value;
		public void PutBoolean(string key, bool value) => values[key] = value;

		public string GetString(string key) => Get<string>(key, null);
		public int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
		public long GetLong(string key, long defaultValue = 0) => Get(key, defaultValue);
		public bool GetBoolean(string key, bool defaultValue = false) => Get(key, defaultValue);

		T Get<T>(string key, T defaultValue) => key != null && values.TryGetValue(key, out var value) && value is T typed ? typed : defaultValue;
	}
}
