// Stand-in for Android.Net: Uri as the text it was parsed from, and a ConnectivityManager whose
// active network is connected (one network for the device; a test may take it down, Reset brings it up).
namespace Android.Net
{
	public class Uri : Java.Lang.Object
	{
		readonly string text;

		Uri(string text) => this.text = text;

		public static Uri Parse(string uriString) => new Uri(uriString ?? throw new System.ArgumentNullException(nameof(uriString)));

		public override string ToString() => text;

		public static readonly Uri Empty = new Uri("");

		public static Uri FromFile(Java.IO.File file) => new Uri("file://" + file.AbsolutePath);
	}

	public class ConnectivityManager : Java.Lang.Object
	{
		static readonly NetworkInfo network = new NetworkInfo();

		public NetworkInfo ActiveNetworkInfo => network;

		internal static void Reset() => network.IsConnected = true;
	}

	public class NetworkInfo : Java.Lang.Object
	{
		public bool IsConnected { get; set; } = true;
	}
}

namespace Android.Net
{
	public class ParseException : Java.Lang.Exception
	{
		public ParseException(string message) : base(message)
		{
		}
	}
}
