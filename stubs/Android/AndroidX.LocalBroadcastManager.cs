// Stand-in for AndroidX LocalBroadcastManager: in-process broadcasts, delivered from the main looper to the
// receivers whose filter has the intent's action.
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;

namespace AndroidX.LocalBroadcastManager.Content
{
	public sealed class LocalBroadcastManager : Java.Lang.Object
	{
		static LocalBroadcastManager instance;
		readonly List<(BroadcastReceiver Receiver, IntentFilter Filter)> receivers = new List<(BroadcastReceiver, IntentFilter)>();

		LocalBroadcastManager()
		{
		}

		public static LocalBroadcastManager GetInstance(Context context)
		{
			lock (typeof(LocalBroadcastManager))
				return instance ??= new LocalBroadcastManager();
		}

		internal static void Reset()
		{
			lock (typeof(LocalBroadcastManager))
				instance = null;
		}

		public void RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
		{
			lock (receivers)
				receivers.Add((receiver, filter));
		}

		public void UnregisterReceiver(BroadcastReceiver receiver)
		{
			lock (receivers)
				receivers.RemoveAll(r => r.Receiver == receiver);
		}

		// Posted to the main looper; true when some receiver matched.
		public bool SendBroadcast(Intent intent)
		{
			var matched = Matching(intent);
			foreach (var receiver in matched)
				new Handler(Looper.MainLooper).Post(() => Deliver(receiver, intent));
			return matched.Count > 0;
		}

		// A receiver unregistered before delivery gets nothing.
		void Deliver(BroadcastReceiver receiver, Intent intent)
		{
			lock (receivers)
			{
				if (!receivers.Any(r => r.Receiver == receiver))
					return;
			}
			receiver.OnReceive(Application.Context, intent);
		}

		List<BroadcastReceiver> Matching(Intent intent)
		{
			lock (receivers)
				return receivers.Where(r => r.Filter.MatchAction(intent.Action)).Select(r => r.Receiver).Distinct().ToList();
		}
	}
}
