// Stand-in for Android.OS: the Parcelable contract the binding implements, Build (the stand-in device),
// an in-memory Bundle, and the main Looper: one queue run by the host's pump on the main thread, with Handler and a SynchronizationContext.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Runtime;

namespace Android.OS
{
	public interface IParcelable : IJavaObject
	{
		int DescribeContents();
		void WriteToParcel(Parcel dest, [GeneratedEnum] ParcelableWriteFlags flags);
	}

	public interface IParcelableCreator : IJavaObject
	{
	}

	[Flags]
	public enum ParcelableWriteFlags
	{
		None = 0,
		ReturnValue = 1,
	}

	// The stand-in device: Android 10 (API 29).
	public static class Build
	{
		public static string Manufacturer => "stand-in";
		public static string Model => "stand-in";

		public static class VERSION
		{
			public static BuildVersionCodes SdkInt => BuildVersionCodes.Q;
			public static string Release => "10";
		}
	}

	public enum BuildVersionCodes
	{
		M = 23,
		Q = 29,
	}

	public class Parcel : Java.Lang.Object
	{
	}

	public interface IBinder : IJavaObject
	{
	}

	// A window's token.
	public class Binder : Java.Lang.Object, IBinder
	{
		internal static readonly Binder Window = new Binder();
	}

	// Values set are values read. It is Parcelable (a view's saved state may be one); nothing is written
	// to a parcel here.
	public class Bundle : Java.Lang.Object, IParcelable
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public Bundle()
		{
		}

		public Bundle(Bundle other)
		{
			if (other != null)
				PutAll(other);
		}

		internal IEnumerable<KeyValuePair<string, object>> Entries => values;

		public bool ContainsKey(string key) => key != null && values.ContainsKey(key);
		public ICollection<string> KeySet() => values.Keys.ToList();
		public void Remove(string key) => values.Remove(key);
		public void Clear() => values.Clear();
		public int Size() => values.Count;
		public bool IsEmpty => values.Count == 0;

		public void PutAll(Bundle bundle)
		{
			foreach (var pair in bundle.values)
				values[pair.Key] = pair.Value;
		}

		internal void Put(string key, object value) => values[key] = value;

		public void PutString(string key, string value) => values[key] = value;
		public void PutInt(string key, int value) => values[key] = value;
		public void PutLong(string key, long value) => values[key] = value;
		public void PutBoolean(string key, bool value) => values[key] = value;
		public void PutDouble(string key, double value) => values[key] = value;
		public void PutFloat(string key, float value) => values[key] = value;
		public void PutParcelable(string key, IParcelable value) => values[key] = value;

		public string GetString(string key) => Get<string>(key, null);
		public string GetString(string key, string defaultValue) => Get(key, defaultValue);
		public int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
		public long GetLong(string key, long defaultValue = 0) => Get(key, defaultValue);
		public bool GetBoolean(string key, bool defaultValue = false) => Get(key, defaultValue);
		public double GetDouble(string key, double defaultValue = 0) => Get(key, defaultValue);
		public float GetFloat(string key, float defaultValue = 0) => Get(key, defaultValue);
		public Java.Lang.Object GetParcelable(string key) => Get<Java.Lang.Object>(key, null);

		public object Get(string key) => key != null && values.TryGetValue(key, out var value) ? value : null;

		public int DescribeContents() => 0;

		public void WriteToParcel(Parcel dest, [GeneratedEnum] ParcelableWriteFlags flags)
		{
		}

		T Get<T>(string key, T defaultValue) => key != null && values.TryGetValue(key, out var value) && value is T typed ? typed : defaultValue;
	}

	// The one main looper. Messages run in order of due time; the clock is real time plus what the
	// pump fast-forwarded. Pending operations (async void methods, IntentService work) keep the pump waiting.
	public sealed class Looper : Java.Lang.Object
	{
		sealed class Message
		{
			public long Due;
			public long Sequence;
			public Handler Handler;
			public Action Action;
		}

		static readonly Looper main = new Looper();
		readonly object gate = new object();
		readonly List<Message> queue = new List<Message>();
		readonly Stopwatch clock = Stopwatch.StartNew();
		long skipped;
		long sequence;
		int pendingOperations;
		bool pumping;
		Thread thread;

		Looper() => SynchronizationContext = new LooperSynchronizationContext(this);

		public static Looper MainLooper => main;

		// The main looper for the main thread (every thread counts as main until the host binds one).
		public static Looper MyLooper() => main.IsCurrentThread ? main : null;

		public bool IsCurrentThread => thread == null || thread == Thread.CurrentThread;

		internal SynchronizationContext SynchronizationContext { get; }

		internal long Now
		{
			get
			{
				lock (gate)
					return clock.ElapsedMilliseconds + skipped;
			}
		}

		// The calling thread becomes the main thread, with the looper's SynchronizationContext installed.
		internal void BindToCurrentThread()
		{
			thread = Thread.CurrentThread;
			SynchronizationContext.SetSynchronizationContext(SynchronizationContext);
		}

		internal void Enqueue(Handler handler, Action action, long delayMillis)
		{
			lock (gate)
			{
				var message = new Message { Due = clock.ElapsedMilliseconds + skipped + Math.Max(0, delayMillis), Sequence = sequence++, Handler = handler, Action = action };
				int at = queue.FindIndex(m => m.Due > message.Due);
				queue.Insert(at < 0 ? queue.Count : at, message);
				Monitor.PulseAll(gate);
			}
		}

		internal void OperationStarted()
		{
			lock (gate)
				pendingOperations++;
		}

		internal void OperationCompleted()
		{
			lock (gate)
			{
				pendingOperations = Math.Max(0, pendingOperations - 1);
				Monitor.PulseAll(gate);
			}
		}

		internal void Reset()
		{
			lock (gate)
			{
				queue.Clear();
				pendingOperations = 0;
				skipped = 0;
				thread = null;
			}
		}

		// Runs messages until idle: nothing due, no pending operation, and quiet for the settle time. With
		// fastForward, delayed messages are then brought forward in order. Returns false when a limit stopped it.
		internal bool Pump(bool fastForward, TimeSpan timeLimit, int messageLimit, TimeSpan settle)
		{
			if (!IsCurrentThread)
				throw new InvalidOperationException("The looper is pumped on the main thread (the thread that started the host).");
			if (pumping)
				throw new InvalidOperationException("The looper is already pumping.");
			pumping = true;
			SynchronizationContext.SetSynchronizationContext(SynchronizationContext);
			var watch = Stopwatch.StartNew();
			long quietSince = 0;
			int count = 0;
			try
			{
				while (true)
				{
					Message next = null;
					lock (gate)
					{
						if (watch.Elapsed >= timeLimit)
							return false;
						long now = clock.ElapsedMilliseconds + skipped;
						bool quiet = pendingOperations == 0 && watch.ElapsedMilliseconds - quietSince >= settle.TotalMilliseconds;
						if (queue.Count > 0 && (queue[0].Due <= now || (fastForward && quiet)))
						{
							if (count >= messageLimit)
								return false;
							next = queue[0];
							queue.RemoveAt(0);
							if (next.Due > now)
								skipped += next.Due - now;
						}
						else if (quiet)
							return true;
						else
						{
							long wait = queue.Count > 0 ? Math.Min(queue[0].Due - now, 10) : 10;
							Monitor.Wait(gate, (int)Math.Max(1, wait));
							if (pendingOperations > 0)
								quietSince = watch.ElapsedMilliseconds;
							continue;
						}
					}
					count++;
					Run(next.Action);
					quietSince = watch.ElapsedMilliseconds;
				}
			}
			finally
			{
				pumping = false;
			}
		}

		// An exception that reaches the looper is recorded by the host, never swallowed.
		internal static void Run(Action action)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				AndroidHost.Record(e);
			}
		}
	}

	// Posts (awaits begun on the main thread, async void continuations) go through the main looper.
	sealed class LooperSynchronizationContext : SynchronizationContext
	{
		readonly Looper looper;

		public LooperSynchronizationContext(Looper looper) => this.looper = looper;

		public override void Post(SendOrPostCallback d, object state) => looper.Enqueue(null, () => d(state), 0);

		public override void Send(SendOrPostCallback d, object state)
		{
			if (looper.IsCurrentThread)
			{
				d(state);
				return;
			}
			using (var done = new ManualResetEventSlim())
			{
				looper.Enqueue(null, () =>
				{
					try
					{
						d(state);
					}
					finally
					{
						done.Set();
					}
				}, 0);
				done.Wait();
			}
		}

		public override void OperationStarted() => looper.OperationStarted();
		public override void OperationCompleted() => looper.OperationCompleted();
		public override SynchronizationContext CreateCopy() => this;
	}

	public class Handler : Java.Lang.Object
	{
		public Handler() : this(Looper.MyLooper() ?? throw new Java.Lang.RuntimeException("Can't create handler inside thread that has not called Looper.prepare()"))
		{
		}

		public Handler(Looper looper) => Looper = looper ?? throw new ArgumentNullException(nameof(looper));

		public Looper Looper { get; }

		public bool Post(Action action) => PostDelayed(action, 0);
		public bool Post(Java.Lang.IRunnable runnable) => PostDelayed(runnable.Run, 0);
		public bool PostDelayed(Java.Lang.IRunnable runnable, long delayMillis) => PostDelayed(runnable.Run, delayMillis);

		public bool PostDelayed(Action action, long delayMillis)
		{
			Looper.Enqueue(this, action, delayMillis);
			return true;
		}
	}
}
