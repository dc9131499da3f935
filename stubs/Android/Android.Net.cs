// Stand-in for Android.Net: Uri as the text it was parsed from, a URL's query parameters, decoded and sanitized, and a ConnectivityManager whose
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

	// The query parameters of a URL, decoded, then sanitized: a parameter that is not there reads as null,
	// and so does every parameter while unregistered ones are not allowed (none is ever registered).
	public class UrlQuerySanitizer : Java.Lang.Object
	{
		readonly System.Collections.Specialized.NameValueCollection values = new System.Collections.Specialized.NameValueCollection();

		public UrlQuerySanitizer()
		{
		}

		// Parses at once, as Android's does: unregistered parameters allowed, the AllIllegal sanitizer.
		public UrlQuerySanitizer(string url)
		{
			AllowUnregisteredParamaters = true;
			ParseUrl(url);
		}

		public bool AllowUnregisteredParamaters { get; set; }

		public IValueSanitizer UnregisteredParameterValueSanitizer { get; set; } = AllIllegal;

		public static IValueSanitizer AllIllegal => new CharacterSanitizer(false);

		public static IValueSanitizer AllButNulLegal => new CharacterSanitizer(true);

		public void ParseUrl(string url)
		{
			int q = url.IndexOf('?');
			var query = System.Web.HttpUtility.ParseQueryString(q < 0 ? "" : url.Substring(q + 1));
			values.Clear();
			foreach (string name in query)
			{
				if (name != null && AllowUnregisteredParamaters)
					values[name] = UnregisteredParameterValueSanitizer.Sanitize(query.GetValues(name)[^1]);
			}
		}

		public string GetValue(string parameter) => values[parameter];

		public interface IValueSanitizer
		{
			string Sanitize(string value);
		}

		// NUL, and unless the special characters are legal, whitespace, quotes, '<', '>', '&', '%' and
		// anything outside printable ASCII, each become '_'.
		sealed class CharacterSanitizer : Java.Lang.Object, IValueSanitizer
		{
			readonly bool specialsLegal;

			public CharacterSanitizer(bool specialsLegal) => this.specialsLegal = specialsLegal;

			public string Sanitize(string value)
			{
				var chars = value.ToCharArray();
				for (int i = 0; i < chars.Length; i++)
				{
					char c = chars[i];
					if (c == '\0' || (!specialsLegal && (c < 33 || c > 126 || "\"'<>&%".IndexOf(c) >= 0)))
						chars[i] = '_';
				}
				return new string(chars);
			}
		}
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
