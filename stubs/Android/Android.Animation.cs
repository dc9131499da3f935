// Stand-in for Android.Animation: Animator with its listeners and ValueAnimator over int values. An
// animation completes at once: Start tells the start listeners and gives the first value now, then the
// main looper gives the last value and tells the end listeners.
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Runtime;

namespace Android.Animation
{
	public abstract class Animator : Java.Lang.Object
	{
		readonly List<IAnimatorListener> listeners = new List<IAnimatorListener>();

		public void AddListener(IAnimatorListener listener)
		{
			if (!listeners.Contains(listener))
				listeners.Add(listener);
		}

		public abstract void Start();

		private protected IList<IAnimatorListener> Listeners => listeners.ToList();

		public interface IAnimatorListener : IJavaObject
		{
			void OnAnimationCancel(Animator animation);
			void OnAnimationEnd(Animator animation);
			void OnAnimationRepeat(Animator animation);
			void OnAnimationStart(Animator animation);
		}
	}

	public class ValueAnimator : Animator
	{
		readonly List<IAnimatorUpdateListener> updateListeners = new List<IAnimatorUpdateListener>();
		int[] values = new int[0];
		bool running;

		public ValueAnimator()
		{
		}

		// The boxed int of the current step (the code casts it with (int)).
		public object AnimatedValue { get; private set; }
		public long Duration { get; private set; } = 300;

		public static ValueAnimator OfInt(params int[] values) => new ValueAnimator { values = values ?? new int[0] };

		public ValueAnimator SetDuration(long duration)
		{
			if (duration < 0)
				throw new Java.Lang.IllegalArgumentException("Animators cannot have negative duration: " + duration);
			Duration = duration;
			return this;
		}

		public void AddUpdateListener(IAnimatorUpdateListener listener) => updateListeners.Add(listener);

		public override void Start()
		{
			running = true;
			foreach (var listener in Listeners)
				listener.OnAnimationStart(this);
			if (values.Length > 0)
				Step(values[0]);
			new Handler(Looper.MainLooper).Post(() =>
			{
				if (!running)
					return;
				if (values.Length > 0)
					Step(values[values.Length - 1]);
				running = false;
				foreach (var listener in Listeners)
					listener.OnAnimationEnd(this);
			});
		}

		void Step(int value)
		{
			AnimatedValue = value;
			foreach (var listener in updateListeners.ToList())
				listener.OnAnimationUpdate(this);
		}

		public interface IAnimatorUpdateListener : IJavaObject
		{
			void OnAnimationUpdate(ValueAnimator animation);
		}
	}
}
