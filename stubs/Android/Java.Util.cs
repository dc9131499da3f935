// Stand-in for Java.Util: the app imports the namespace; TimeUnit is what AccountHelper waits with, Date
// a time in milliseconds, and Regex the patterns Android's Patterns are.
namespace Java.Util.Concurrent
{
	public enum TimeUnit
	{
		Nanoseconds = 0,
		Microseconds = 1,
		Milliseconds = 2,
		Seconds = 3,
		Minutes = 4,
		Hours = 5,
		Days = 6,
	}
}

namespace Java.Util
{
	// A moment as milliseconds since 1970 (UTC).
	public class Date : Java.Lang.Object
	{
		public Date(long time) => Time = time;

		public long Time { get; }
	}
}

namespace Java.Util.Regex
{
	public sealed class Pattern : Java.Lang.Object
	{
		readonly System.Text.RegularExpressions.Regex regex;

		Pattern(string pattern) => regex = new System.Text.RegularExpressions.Regex(pattern);

		public static Pattern Compile(string pattern) => new Pattern(pattern);

		public Matcher Matcher(string input) => new Matcher(regex, input);
	}

	public sealed class Matcher : Java.Lang.Object
	{
		readonly System.Text.RegularExpressions.Regex regex;
		readonly string input;

		internal Matcher(System.Text.RegularExpressions.Regex regex, string input)
		{
			this.regex = regex;
			this.input = input;
		}

		// The whole input must match.
		public bool Matches()
		{
			var m = regex.Match(input ?? "");
			return m.Success && m.Index == 0 && m.Length == (input ?? "").Length;
		}
	}
}
