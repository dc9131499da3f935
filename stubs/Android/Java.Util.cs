// Stand-in for Java.Util: the app imports the namespace; TimeUnit is what AccountHelper waits with.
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
