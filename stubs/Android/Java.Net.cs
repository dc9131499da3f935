// Stand-in for Java.Net: the app imports the namespace; URL (named by NotificationUtils) keeps its text,
// and a connection to it fails to connect, as the device has no way out.
namespace Java.Net
{
	public class URL : Java.Lang.Object
	{
		readonly string spec;

		public URL(string spec) => this.spec = spec;

		public override string ToString() => spec;

		public URLConnection OpenConnection() => new HttpURLConnection(this);
	}
}

namespace Java.Net
{
	public class URLConnection : Java.Lang.Object
	{
		internal URLConnection(URL url) => Url = url;

		public URL Url { get; }
		public bool DoInput { get; set; }
		public System.IO.Stream InputStream => throw new Java.IO.IOException("not connected");

		public void Connect() => throw new Java.IO.IOException("no connection to " + Url);
	}

	public class HttpURLConnection : URLConnection
	{
		internal HttpURLConnection(URL url) : base(url)
		{
		}
	}
}
