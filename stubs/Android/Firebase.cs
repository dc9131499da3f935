// Stand-in for Firebase: Crashlytics keeps what it is asked to record, so the host and tests can
// read it; nothing is sent anywhere. Messaging has no token unless a test sets one, and delivers
// nothing by itself: a test calls the service's callbacks as Firebase would.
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

namespace Firebase.Messaging
{
	public class FirebaseMessagingService : Android.App.Service
	{
		public virtual void OnNewToken(string token)
		{
		}

		public virtual void OnMessageReceived(RemoteMessage message)
		{
		}

		public override Android.OS.IBinder OnBind(Android.Content.Intent intent) => null;
	}

	// A received message: its data payload, and its notification when it was sent with one.
	public class RemoteMessage : Java.Lang.Object
	{
		readonly Notification notification;

		public RemoteMessage(IDictionary<string, string> data, Notification notification = null)
		{
			Data = data;
			this.notification = notification;
		}

		public IDictionary<string, string> Data { get; }

		public Notification GetNotification() => notification;

		public class Notification : Java.Lang.Object
		{
			public Notification(string body) => Body = body;

			public string Body { get; }
		}
	}

	public class FirebaseMessaging : Java.Lang.Object
	{
		public static FirebaseMessaging Instance { get; } = new FirebaseMessaging();

		// The device's token as a test sets it; null means Firebase gives none.
		public static string Token { get; set; }

		public Android.Gms.Tasks.Task GetToken() => new Android.Gms.Tasks.Task(Token != null, Token == null ? null : new Java.Lang.String(Token));
	}
}
