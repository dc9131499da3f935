/*
 * Extension methods and small listener classes for the Android UI: swapping fragments, converting
 * dp to pixels, visibility and fade helpers, Glide image loading, JSONObject readers that fall
 * back on failure, centering dialog buttons, and hit-testing views. A few helpers build on each
 * other: LoadImage checks IsSafe before starting Glide, CreateGridRow styles through
 * SetTextAppearanceSafe, and ShowViewWithFade relies on FadeIn. The nested animator and
 * page-change classes turn C# delegates into the Java listener interfaces that OnComplete,
 * CollapseView, AnimateWidth and AddOnPageChangeListener register. The static class itself holds
 * no fields, so calls share no state.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using Android.Animation;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Core.Widget;
using AndroidX.Fragment.App;
using AndroidX.ViewPager.Widget;
using Bumptech.Glide;
using Bumptech.Glide.Request;
using Java.Net;
using Java.Util;
using Org.Json;
using InvalidCastException = Java.Lang.InvalidCastException;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;
using Fragment = AndroidX.Fragment.App.Fragment;
using FragmentManager = AndroidX.Fragment.App.FragmentManager;

namespace mp
{
	public static class Extensions
	{
		#region WeakReference helper
		/// <summary>
		/// Returns the target while it is still alive, or null once it has been collected, so
		/// callers must check for null.
		/// </summary>
		public static T DeRef<T>(this WeakReference<T> r) where T : class
		{
			T t;
			if (r.TryGetTarget(out t)) return t;
			return null;
		}
		#endregion

		/// <summary>
		/// Adds the fragment when the container is empty and replaces it otherwise. Any exception
		/// from the transaction makes it return false instead of throwing. Commit only schedules
		/// the transaction, so true means it was queued, not that it has run.
		/// </summary>
		public static bool AddOrReplaceFragment(this FragmentManager fm, int fragmentid, Fragment fragment, string tag, int entryAnimRes = 0, int exitAnimRes = 0)
		{
			try
			{
				var trans = fm.BeginTransaction();
				// Custom animations are used only when both resource ids are positive. Passing
				// just one of them means no animation at all.
				if (entryAnimRes > 0 && exitAnimRes > 0)
				{
					trans.SetCustomAnimations(entryAnimRes, exitAnimRes);
				}
				if (fm.FindFragmentById(fragmentid) == null)
				{
					trans.Add(fragmentid, fragment, tag).Commit();
				}
				else
				{
					trans.Replace(fragmentid, fragment, tag).Commit();
				}
			}
			catch
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// A value with a "dp" suffix is scaled by screen density and truncated. For example,
		/// "16dp" at density 2.0 gives 32, and "15dp" at 1.5 gives 22. Any other string is read as
		/// raw pixels. A number that won't parse gives 0.
		/// </summary>
		public static int DimToPix(this Context context, string dim)
		{
			const string dp = "dp";
			int d;
			int p;

			if (dim.EndsWith(dp))
			{
				dim = dim.Substring(0, dim.Length - 2).Trim();
				int.TryParse(dim, out d);
				p = (int)(d * context.Resources.DisplayMetrics.Density);
			}
			else
			{
				int.TryParse(dim, out p);
			}

			return p;
		}

		/// <summary>
		/// Builds a two-column row of heading and value text views and appends it to the table. A
		/// style id of 0 or less leaves that view with its default text appearance.
		/// </summary>
		public static void CreateGridRow(this TableLayout table, string heading, string value, int headingStyleId, int valueStyleId)
		{
			var row = new TableRow(table.Context);
			row.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);

			var tvHeading = new TextView(table.Context);
			tvHeading.Text = heading;
			if (headingStyleId > 0)
			{
				tvHeading.SetTextAppearanceSafe(table.Context, headingStyleId);
			}
			row.AddView(tvHeading);

			var tvValue = new TextView(table.Context);
			tvValue.Text = value;
			if (valueStyleId > 0)
			{
				tvValue.SetTextAppearanceSafe(table.Context, valueStyleId);
			}
			row.AddView(tvValue);

			table.AddView(row);
		}

		/// <summary>
		/// False for a null context or for an activity that is destroyed or finishing. Any context
		/// that is not an Activity counts as usable.
		/// </summary>
		public static bool IsSafe(this Context context)
		{
			if (context == null)
			{
				return false;
			}

			var activity = context as Activity;
			if (activity != null)
			{
				if (activity.IsDestroyed || activity.IsFinishing)
				{
					return false;
				}

				return true;
			}

			return true;
		}

		public static void SetVisibleOrGone(this View v, bool visible)
		{
			v.Visibility = visible ? ViewStates.Visible : ViewStates.Gone;
		}

		public static void SetVisibleOrHidden(this View v, bool visible)
		{
			v.Visibility = visible ? ViewStates.Visible : ViewStates.Invisible;
		}

		/// <summary>
		/// Null or empty text hides the view without clearing its old text.
		/// </summary>
		public static void SetTextOrGone(this TextView v, string text)
		{
			if (string.IsNullOrEmpty(text))
			{
				v.Visibility = ViewStates.Gone;
			}
			else
			{
				v.Text = text;
				v.Visibility = ViewStates.Visible;
			}
		}

		/// <summary>
		/// Does nothing when the view's context fails IsSafe, which keeps Glide from being started
		/// for a dead activity. Ids of 0 or less, including the -1 default, skip the placeholder
		/// and error images. The fit-center and circle-crop transforms are applied in that order.
		/// </summary>
		public static void LoadImage(this ImageView iv, string imageurl, int placeholderId = -1, int errorImageId = -1, bool fitCenter = false, bool circleCrop = false)
		{
			if (iv.Context.IsSafe())
			{
				RequestBuilder rb = Glide.With(iv.Context)
						.Load(imageurl);
				if (placeholderId > 0)
				{
					rb = rb.Apply(RequestOptions.PlaceholderOf(placeholderId));
				}
				if (errorImageId > 0)
				{
					rb = rb.Apply(RequestOptions.ErrorOf(errorImageId));
				}
				if (fitCenter)
				{
					rb = rb.Apply(RequestOptions.FitCenterTransform());
				}
				if (circleCrop)
				{
					rb = rb.Apply(RequestOptions.CircleCropTransform());
				}
				// Every load gets a 5000 ms timeout.
				rb = rb.Apply(RequestOptions.TimeoutOf(5000));
				rb.Into(iv);
			}
		}

		/// <summary>
		/// Any failure, such as a missing field or a value that won't convert, returns deflt
		/// instead of throwing.
		/// </summary>
		public static long SafeGetLong(this JSONObject json, string field, long deflt)
		{
			long val = deflt;

			try
			{
				val = json.GetLong(field);
			}
			catch (JSONException) { }
			catch (System.Exception) { }

			return val;
		}

		public static bool SafeGetBool(this JSONObject json, string field, bool deflt)
		{
			bool val = deflt;

			try
			{
				val = json.GetBoolean(field);
			}
			catch (JSONException) { }
			catch (System.Exception) { }

			return val;
		}

		/// <summary>
		/// Returns an empty string when the field is missing or unreadable, so an absent field
		/// looks the same as an empty one.
		/// </summary>
		public static string SafeGetString(this JSONObject json, string field)
		{
			string val = "";

			try
			{
				val = json.GetString(field);
			}
			catch (JSONException) { }
			catch (System.Exception) { }

			return val;
		}

		/// <summary>
		/// Returns null when the field is missing or its text fails DateTime.Parse. Parsing follows
		/// the current culture.
		/// </summary>
		public static DateTime? SafeGetTimestamp(this JSONObject json, string field)
		{
			DateTime? val = null;

			try
			{
				var dts = json.GetString(field);
				val = DateTime.Parse(dts);
			}
			catch (JSONException) { }
			catch (System.Exception) { }

			return val;
		}

		/// <summary>
		/// Both buttons are fetched so either one can lead to the shared button bar. If neither
		/// exists, the dialog is left untouched.
		/// </summary>
		public static void WithCenteredButtons(this AlertDialog dlg)
		{
			var btnNeg = dlg.GetButton((int)DialogButtonType.Negative);
			var btnPos = dlg.GetButton((int)DialogButtonType.Positive);

			if (btnPos == null && btnNeg == null) 
			{ 
				return; 
			}

			var parent = (btnPos ?? btnNeg).Parent as LinearLayout;

			if (parent != null)
			{
				parent.SetHorizontalGravity(GravityFlags.Center);

				// Centering alone is not enough: the bar's second child, at index 1, is hidden as
				// well, so the layout must put the spacer there.
				var leftSpacer = parent.GetChildAt(1);
				if (leftSpacer != null) { leftSpacer.Visibility = ViewStates.Gone; }
			}
		}

		/// <summary>
		/// Alpha is reset to 0 before the view is made visible, so it never flashes at full opacity
		/// before the animation starts.
		/// </summary>
		public static void FadeIn(this View v, int duration = 250)
		{
			v.Alpha = 0.0f;
			v.Visibility = ViewStates.Visible;
			v.Animate().Alpha(1.0f).SetDuration(duration).Start();
		}

		/// <summary>
		/// Rounds instead of truncating, unlike DimToPix. For example, 7 dp at density 2.75 is
		/// 19.25, which gives 19.
		/// </summary>
		public static int DpToPx(this Context context, int dp)
		{
			var density = context.Resources.DisplayMetrics.Density;
			return (int)Math.Round(dp * density);
		}

		/// <summary>
		/// Wraps a C# Action as a Java Runnable so it can be passed to
		/// ViewPropertyAnimator.WithEndAction.
		/// </summary>
		public class OnEndAnimation : Java.Lang.Object, Java.Lang.IRunnable
		{
			public Action OnComplete;

			public OnEndAnimation(Action onComplete)
			{
				OnComplete = onComplete;
			}

			public void Run()
			{
				OnComplete();
			}
		}

		public static void SetTextAppearanceSafe(this TextView tv, Context context, int styleId)
		{
			if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.M)
			{
				tv.SetTextAppearance(styleId);
			} else
			{
				tv.SetTextAppearance(context, styleId);
			}
		}

		public static void SetImageTintList(this ImageView iv, Android.Content.Res.ColorStateList tintList)
		{
			AndroidX.Core.Widget.ImageViewCompat.SetImageTintList(iv, tintList);
		}

		/// <summary>
		/// Replaces every existing input filter on the field with a single length limit.
		/// </summary>
		public static void SetMaxLength(this EditText et, int maxChars)
		{
			IInputFilter[] fa = new IInputFilter[1];
			fa[0] = new InputFilterLengthFilter(maxChars);
			et.SetFilters(fa);
		}

		/// <summary>
		/// Fades in only from Gone. A view that is already visible, or merely Invisible, is left as
		/// it is. Hiding is immediate.
		/// </summary>
		public static void ShowViewWithFade(this View v, bool show)
		{
			if (show)
			{
				if (v.Visibility == ViewStates.Gone)
				{
					v.FadeIn();
				}
			} else
			{
				v.Visibility = ViewStates.Gone;
			}
		}

		public static ViewPropertyAnimator OnComplete(this ViewPropertyAnimator anim, Action onComplete)
		{
			return anim.WithEndAction(new OnEndAnimation(onComplete));
		}

		/// <summary>
		/// Drives a collapse animation. Each animated value becomes the view's layout height, and
		/// at the end the view is set to Gone.
		/// </summary>
		public class MyHeightAnimator : Java.Lang.Object, ValueAnimator.IAnimatorUpdateListener, Animator.IAnimatorListener
		{
			public View TheView;
			public int OriginalHeight;
			public Action OnComplete;

			public MyHeightAnimator(View v, Action onComplete)
			{
				TheView = v;
				// The measured height is captured at construction, so it must be taken before the
				// animation starts shrinking the view.
				OriginalHeight = v.MeasuredHeight;
				OnComplete = onComplete;
			}

			public void OnAnimationCancel(Animator animation)
			{
			}

			public void OnAnimationRepeat(Animator animation)
			{
			}

			public void OnAnimationStart(Animator animation)
			{
			}

			public void OnAnimationEnd(Animator animation)
			{
				TheView.Visibility = ViewStates.Gone;
				// Restores the original height after hiding, so showing the view again brings it
				// back at full size instead of at 0.
				TheView.LayoutParameters.Height = OriginalHeight;
				TheView.RequestLayout();

				OnComplete?.Invoke();
			}

			public void OnAnimationUpdate(ValueAnimator animation)
			{
				TheView.LayoutParameters.Height = (int)animation.AnimatedValue;
				TheView.RequestLayout();
			}
		}

		/// <summary>
		/// Animates the height from the view's current height to 0, then hides the view and runs
		/// onComplete.
		/// </summary>
		public static void CollapseView(this View v, int duration, Action onComplete)
		{
			ValueAnimator va = ValueAnimator.OfInt(v.Height, 0);
			MyHeightAnimator hanim = new MyHeightAnimator(v, onComplete);
			va.AddUpdateListener(hanim);
			va.AddListener(hanim);
			va.SetDuration(duration);
			va.Start();
		}

		/// <summary>
		/// Sets the view's layout width on every animation frame and reports each width to
		/// OnUpdate. Unlike the height animator, it leaves visibility and the final size alone.
		/// </summary>
		public class MyWidthAnimator : Java.Lang.Object, ValueAnimator.IAnimatorUpdateListener, Animator.IAnimatorListener
		{
			public View TheView;
			public Action OnComplete;
			public Action<int> OnUpdate;

			public MyWidthAnimator(View v, Action<int> onUpdate, Action onComplete)
			{
				TheView = v;
				OnComplete = onComplete;
				OnUpdate = onUpdate;
			}

			public void OnAnimationCancel(Animator animation)
			{
			}

			public void OnAnimationRepeat(Animator animation)
			{
			}

			public void OnAnimationStart(Animator animation)
			{
			}

			public void OnAnimationEnd(Animator animation)
			{
				OnComplete?.Invoke();
			}

			public void OnAnimationUpdate(ValueAnimator animation)
			{
				TheView.LayoutParameters.Width = (int)animation.AnimatedValue;
				TheView.RequestLayout();

				OnUpdate?.Invoke((int)animation.AnimatedValue);
			}
		}

		public static void AnimateWidth(this View v, int start, int end, int duration, Action<int> onUpdate, Action onComplete)
		{
			ValueAnimator va = ValueAnimator.OfInt(start, end);
			MyWidthAnimator hanim = new MyWidthAnimator(v, onUpdate, onComplete);
			va.AddUpdateListener(hanim);
			va.AddListener(hanim);
			va.SetDuration(duration);
			va.Start();
		}

		/// <summary>
		/// Forwards ViewPager callbacks to the supplied delegates. Any delegate left null is
		/// skipped.
		/// </summary>
		public class MyOnPageChangeListener : Java.Lang.Object, ViewPager.IOnPageChangeListener
		{
			private Action<int> pageSelectedAction;
			private Action<int, float, int> pageScrolledAction;
			private Action<int> pageScrollStateChangedAction;

			public MyOnPageChangeListener(Action<int> onPageSelected, Action<int, float, int> onPageScrolled = null, Action<int> onPageScrollStateChanged = null)
			{
				this.pageSelectedAction = onPageSelected;
				this.pageScrolledAction = onPageScrolled;
				this.pageScrollStateChangedAction = onPageScrollStateChanged;
			}

			public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
			{
				pageScrolledAction?.Invoke(position, positionOffset, positionOffsetPixels);
			}

			public void OnPageScrollStateChanged(int state)
			{
				pageScrollStateChangedAction?.Invoke(state);
			}

			public void OnPageSelected(int position)
			{
				pageSelectedAction?.Invoke(position);
			}
		}

		public static void AddOnPageChangeListener(this ViewPager vp, Action<int> onPageSelected, Action<int, float, int> onPageScrolled = null, Action<int> onPageScrollStateChanged = null)
		{
			vp.AddOnPageChangeListener(new MyOnPageChangeListener(onPageSelected, onPageScrolled, onPageScrollStateChanged));
		}

		/// <summary>
		/// Returns the topmost visible leaf view under the screen point (x, y), or null if there is
		/// none. Children are scanned from last to first because later children are drawn on top.
		/// Child ViewGroups are searched recursively and are never returned themselves.
		/// </summary>
		public static View FindViewAt(this ViewGroup viewGroup, int x, int y)
		{
			for (int i = viewGroup.ChildCount - 1; i >= 0; i--)
			{
				View child = viewGroup.GetChildAt(i);

				if (child is ViewGroup)
				{
					View foundView = FindViewAt((ViewGroup)child, x, y);
					if (foundView != null)
					{
						return foundView;
					}
				}
				else
				{
					// The hit rect is in the parent's coordinates. Offsetting it by this group's
					// on-screen location makes it comparable with the screen-space x and y.
					var childRect = new Rect();
					child.GetHitRect(childRect);
					var childPos = new[] { 0, 0 };
					viewGroup.GetLocationOnScreen(childPos);
					childRect.Offset(childPos[0], childPos[1]);
					if (childRect.Contains(x, y))
					{
						if (child.IsShown)
						{
							return child;
						}
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Adds the view's on-screen origin to a point local to the view. For example, (10, 5) in a
		/// view at screen (100, 200) gives (110, 205).
		/// </summary>
		public static void RelativeCoordsToScreenCoords(this View v, int x, int y, out int xs, out int ys)
		{
			int[] loc = new int[2];
			
			v.GetLocationOnScreen(loc);

			xs = x + loc[0];
			ys = y + loc[1];
		}

		/// <summary>
		/// Keeps the red, green and blue channels and drops alpha, so the result is always opaque.
		/// </summary>
		public static Color ToColor(this int color)
        {
			return Color.Rgb(Color.GetRedComponent(color), Color.GetGreenComponent(color), Color.GetBlueComponent(color));
        }

		/// <summary>
		/// Each bundle value goes through JSONObject.Wrap. A key whose Put throws JSONException is
		/// left out and the rest are still written.
		/// </summary>
		public static string ToJson(this Bundle bundle)
		{
			JSONObject json = new JSONObject();
			var keys = bundle.KeySet();

			foreach (var key in keys)
			{
				try
                {
					json.Put(key, JSONObject.Wrap(bundle.Get(key)));
				} catch (JSONException)
                {

                }
			}

			return json.ToString();
		}

		/// <summary>
		/// Builds a label from the Java class name and the hash code as 8 hex digits. The class
		/// name is shortened only when it has exactly one dot: a class "a.B" with hash 255 gives
		/// "B(000000FF)", while names with more dots are kept whole.
		/// </summary>
		public static string Identifier(this Activity activity)
        {
			var clazz = activity.Class.Name;
			var id = activity.GetHashCode().ToString("X8");
			var parts = clazz.Split('.');

			if (parts.Length == 2)
            {
				clazz = parts[1];
            }

			return clazz + "(" + id + ")";
        }
	}
}
