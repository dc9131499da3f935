// Stand-in for Android.Views.Animations: view animations that complete at once. View.StartAnimation
// schedules one; on the looper's next turn (Android starts it on the next frame) it starts and ends,
// telling its listener and handlers both times. Nothing is drawn, so no view property changes.
// AnimationUtils reads Resources/anim/<name>.xml: <alpha> and <scale> make those animations, any other
// root an AnimationSet.
using System;
using System.Globalization;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;

namespace Android.Views.Animations
{
	public enum Dimension
	{
		Absolute = 0,
		RelativeToSelf = 1,
		RelativeToParent = 2,
	}

	public abstract class Animation : Java.Lang.Object
	{
		IAnimationListener listener;
		View target;

		protected Animation()
		{
		}

		public long Duration { get; set; }
		public bool FillAfter { get; set; }
		public bool HasStarted { get; private set; }
		public bool HasEnded { get; private set; }

		public event EventHandler<AnimationStartEventArgs> AnimationStart;
		public event EventHandler<AnimationEndEventArgs> AnimationEnd;

		public void SetAnimationListener(IAnimationListener listener) => this.listener = listener;

		// A running animation ends now (its end is told); one not started yet never starts.
		public void Cancel()
		{
			if (HasStarted && !HasEnded)
				End();
			target = null;
		}

		// View.StartAnimation: runs from the looper unless the view has dropped it by then.
		internal void Schedule(View view)
		{
			target = view;
			HasStarted = false;
			HasEnded = false;
			new Handler(Looper.MainLooper).Post(() =>
			{
				if (target != view || view.Animation != this || HasStarted)
					return;
				HasStarted = true;
				listener?.OnAnimationStart(this);
				AnimationStart?.Invoke(this, new AnimationStartEventArgs(this));
				if (HasEnded)
					return;
				End();
				if (!FillAfter && view.Animation == this)
					view.Animation = null;
			});
		}

		// View.ClearAnimation.
		internal void Detach()
		{
			if (HasStarted && !HasEnded)
				End();
			target = null;
		}

		void End()
		{
			HasEnded = true;
			listener?.OnAnimationEnd(this);
			AnimationEnd?.Invoke(this, new AnimationEndEventArgs(this));
		}

		public interface IAnimationListener : IJavaObject
		{
			void OnAnimationEnd(Animation animation);
			void OnAnimationRepeat(Animation animation);
			void OnAnimationStart(Animation animation);
		}

		public class AnimationStartEventArgs : EventArgs
		{
			public AnimationStartEventArgs(Animation animation) => Animation = animation;

			public Animation Animation { get; }
		}

		public class AnimationEndEventArgs : EventArgs
		{
			public AnimationEndEventArgs(Animation animation) => Animation = animation;

			public Animation Animation { get; }
		}
	}

	public class AlphaAnimation : Animation
	{
		public AlphaAnimation(float fromAlpha, float toAlpha)
		{
		}
	}

	public class ScaleAnimation : Animation
	{
		public ScaleAnimation(float fromX, float toX, float fromY, float toY, Dimension pivotXType, float pivotXValue, Dimension pivotYType, float pivotYValue)
		{
		}
	}

	public class AnimationSet : Animation
	{
		public AnimationSet(bool shareInterpolator)
		{
		}
	}

	public static class AnimationUtils
	{
		public static Animation LoadAnimation(Context context, int id)
		{
			var root = HostResources.Animation(id);
			string Value(string name) => root.Attribute(System.Xml.Linq.XName.Get(name, HostResources.AndroidNs))?.Value;
			float Number(string name, float defaultValue) => float.TryParse(Value(name), NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : defaultValue;
			Animation animation = root.Name.LocalName switch
			{
				"alpha" => new AlphaAnimation(Number("fromAlpha", 1f), Number("toAlpha", 1f)),
				"scale" => new ScaleAnimation(Number("fromXScale", 1f), Number("toXScale", 1f), Number("fromYScale", 1f), Number("toYScale", 1f), Dimension.Absolute, 0f, Dimension.Absolute, 0f),
				_ => new AnimationSet(true),
			};
			animation.Duration = (long)Number("duration", 0f);
			animation.FillAfter = Value("fillAfter") == "true";
			return animation;
		}
	}
}
