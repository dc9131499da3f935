// Stand-in for Firebase: Crashlytics keeps what it is asked to record, so the host and tests can
// read it; nothing is sent anywhere.
using System.Collections.Generic;

namespace Firebase.Crashlytics
{
	public class FirebaseCrashlytics : Java.Lang.Object
	{
		public static FirebaseCrashlytics Instance { get; } = new FirebaseCrashlytics();

		public List<Java.Lang.Throwable> Recorded { get; } = new List<Java.Lang.Throwable>();
		public List<string> Logged { get; } = new List<string>();

		public void RecordException(Java.Lang.Throwable throwable)
		{
			lock (Recorded)
				Recorded.Add(throwable);
		}

		public void Log(string message)
		{
			lock (Logged)
				Logged.Add(message);
		}
	}
}
