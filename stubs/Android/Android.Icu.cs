// Stand-in for Android.Icu.Text: SimpleDateFormat parses a date in the device's time zone with a pattern
// whose letters mean what they mean to .NET (y, M, d, H, m, s); text that does not fit throws.
namespace Android.Icu.Text
{
	public class SimpleDateFormat : Java.Lang.Object
	{
		readonly string pattern;

		public SimpleDateFormat(string pattern) => this.pattern = pattern;

		public Java.Util.Date Parse(string text)
		{
			if (!System.DateTime.TryParseExact(text, pattern, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeLocal, out var date))
				throw new Java.Lang.Exception("Unparseable date: \"" + text + "\"");
			return new Java.Util.Date(new System.DateTimeOffset(date).ToUnixTimeMilliseconds());
		}
	}
}
