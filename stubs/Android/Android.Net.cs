// Stand-in for Android.Net: Uri as the text it was parsed from, a URL's query parameters, and a ConnectivityManager whose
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

		// Hierarchical: relative, or its scheme is followed by a path ("http://..."), not "mailto:x".
		public bool IsHierarchical
		{
			get
			{
				int colon = text.IndexOf(':');
				return colon < 0 || text.Substring(colon + 1).StartsWith("/");
			}
		}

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

	// The query parameters of a URL, decoded; a parameter that is not there reads as null.
	public class UrlQuerySanitizer : Java.Lang.Object
	{
		readonly System.Collections.Specialized.NameValueCollection values;

		public UrlQuerySanitizer(string url)
		{
			int q = url.IndexOf('?');
			values = System.Web.HttpUtility.ParseQueryString(q < 0 ? "" : url.Substring(q + 1));
		}

		public string GetValue(string parameter) => values[parameter];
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
