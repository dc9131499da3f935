// Stand-in for Android.Views: View and ViewGroup as a plain tree (values set are values read, Click and
// LongClick fire on Perform*, touches on DispatchTouchEvent), layout parameters from layout_width/
// layout_height, ViewPropertyAnimator (completes at once), LayoutInflater building views from the app's
// layout XML, menus read from menu XML, ContextThemeWrapper, and the Window flags an activity sets. A view
// is attached to its window when its activity first resumes or its dialog shows (or when it is added to an
// attached parent) and detached when it is removed or the window goes; on attaching, OnMeasure runs once
// with EXACTLY specs from layout_width/layout_height (0 for match_parent and wrap_content) and the layout
// change listeners are told. Nothing is drawn: sizes and positions on screen are 0. Also the IME action
// numbers of Android.Views.InputMethods and its InputMethodManager (no keyboard).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using AndroidX.Fragment.App;

namespace Android.Views
{
	public enum ViewStates
	{
		Visible = 0,
		Invisible = 4,
		Gone = 8,
	}

	public interface IViewParent : IJavaObject
	{
		void RequestDisallowInterceptTouchEvent(bool disallowIntercept);
	}

	public class View : Java.Lang.Object
	{
		public const int NoId = -1;
		static WeakReference<View> focused = new WeakReference<View>(null);
		static int nextGeneratedId = 1;
		IOnClickListener clickListener;
		IOnTouchListener touchListener;
		IOnKeyListener keyListener;
		ViewPropertyAnimator animator;
		readonly List<IOnLayoutChangeListener> layoutListeners = new List<IOnLayoutChangeListener>();
		int measuredWidth;
		int measuredHeight;

		public View(Context context) => Context = context;

		public View(Context context, IAttributeSet attrs) : this(context)
		{
			Attributes = attrs;
			if (attrs == null)
				return;
			string id = attrs.GetAttributeValue(HostResources.AndroidNs, "id");
			if (id != null)
				Id = HostResources.IdFor(id);
			Visibility = HostResources.Visibility(attrs.GetAttributeValue(HostResources.AndroidNs, "visibility")) ?? ViewStates.Visible;
			Enabled = attrs.GetAttributeBooleanValue(HostResources.AndroidNs, "enabled", true);
			Focusable = attrs.GetAttributeBooleanValue(HostResources.AndroidNs, "focusable", false);
			string tag = attrs.GetAttributeValue(HostResources.AndroidNs, "tag");
			if (tag != null)
				Tag = new Java.Lang.String(HostResources.Text(tag));
			var width = HostResources.LayoutSize(attrs.GetAttributeValue(HostResources.AndroidNs, "layout_width"));
			var height = HostResources.LayoutSize(attrs.GetAttributeValue(HostResources.AndroidNs, "layout_height"));
			if (width != null || height != null)
				LayoutParameters = new ViewGroup.LayoutParams(width ?? ViewGroup.LayoutParams.WrapContent, height ?? ViewGroup.LayoutParams.WrapContent);
			int padding = Padding(attrs, "padding") ?? 0;
			PaddingLeft = Padding(attrs, "paddingLeft") ?? Padding(attrs, "paddingStart") ?? padding;
			PaddingTop = Padding(attrs, "paddingTop") ?? padding;
			PaddingRight = Padding(attrs, "paddingRight") ?? Padding(attrs, "paddingEnd") ?? padding;
			PaddingBottom = Padding(attrs, "paddingBottom") ?? padding;
		}

		public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs)
		{
		}

		public View(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context, attrs)
		{
		}

		protected View(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		// The XML attributes the inflater built this view from (null when made in code).
		internal IAttributeSet Attributes { get; }

		public Context Context { get; }
		public int Id { get; set; } = NoId;
		public virtual ViewStates Visibility { get; set; }
		public virtual bool Enabled { get; set; } = true;
		public Java.Lang.Object Tag { get; set; }
		public IViewParent Parent { get; internal set; }
		public bool Focusable { get; set; }
		public bool Clickable { get; set; }
		public bool IsFocused => focused.TryGetTarget(out var view) && view == this;
		public float Alpha { get; set; } = 1f;
		public ViewGroup.LayoutParams LayoutParameters { get; set; }
		public int Height => 0;
		public virtual bool Selected { get; set; }
		public float ScaleX { get; set; } = 1f;
		public float ScaleY { get; set; } = 1f;
		public Android.Graphics.Drawables.Drawable Background { get; set; }
		public void SetBackgroundResource(int resid) => Background = new Android.Graphics.Drawables.Drawable(resid);
		public bool IsInEditMode => false;
		public int PaddingLeft { get; private set; }
		public int PaddingTop { get; private set; }
		public int PaddingRight { get; private set; }
		public int PaddingBottom { get; private set; }

		// What SetMeasuredDimension recorded, without the state bits (as Android reads it).
		public int MeasuredWidth => measuredWidth & 0x00FFFFFF;
		public int MeasuredHeight => measuredHeight & 0x00FFFFFF;

		// The animation StartAnimation set (null once it has ended, unless it fills after).
		public Android.Views.Animations.Animation Animation { get; set; }

		// The top of an activity's or a dialog's view tree.
		internal bool IsWindowRoot { get; set; }

		// Attached to a shown window (see DispatchAttachedToWindow).
		internal bool Attached { get; private set; }

		// Visible, with every ancestor visible, up to an activity's or a dialog's window.
		public bool IsShown
		{
			get
			{
				View view = this;
				while (true)
				{
					if (view.Visibility != ViewStates.Visible)
						return false;
					if (view.IsWindowRoot)
						return true;
					if (!(view.Parent is View parent))
						return false;
					view = parent;
				}
			}
		}

		public event EventHandler Click;
		public event EventHandler<LongClickEventArgs> LongClick;
		public event EventHandler<TouchEventArgs> Touch;

		public void SetOnClickListener(IOnClickListener l) => clickListener = l;
		public void SetOnTouchListener(IOnTouchListener l) => touchListener = l;
		public void SetOnKeyListener(IOnKeyListener l) => keyListener = l;

		// A key as the keyboard sends it (a press comes as Down, then Up): the key listener of an enabled
		// view hears it.
		public virtual bool DispatchKeyEvent(KeyEvent e) => Enabled && keyListener != null && keyListener.OnKey(this, e.KeyCode, e);

		// A number no resource id uses, for a view the stand-in makes (a pager's page).
		internal static int GenerateViewId() => System.Threading.Interlocked.Increment(ref nextGeneratedId) - 1;

		// Inflates the layout into root (attached to it), as LayoutInflater.Inflate(resource, root) does.
		public static View Inflate(Context context, int resource, ViewGroup root) => LayoutInflater.From(context).Inflate(resource, root);

		public void SetPadding(int left, int top, int right, int bottom)
		{
			PaddingLeft = left;
			PaddingTop = top;
			PaddingRight = right;
			PaddingBottom = bottom;
		}

		// A touch as the user makes it: the touch listener and Touch handlers first; when none of them
		// handles it, OnTouchEvent.
		public virtual bool DispatchTouchEvent(MotionEvent e)
		{
			if (Enabled && touchListener != null && touchListener.OnTouch(this, e))
				return true;
			if (Enabled && Touch != null)
			{
				var args = new TouchEventArgs(true, e);
				Touch(this, args);
				if (args.Handled)
					return true;
			}
			return OnTouchEvent(e);
		}

		// A clickable view (Clickable, or with a click listener or handler) takes the touch; lifting the
		// finger on an enabled one performs the click.
		public virtual bool OnTouchEvent(MotionEvent e)
		{
			bool clickable = Clickable || clickListener != null || Click != null;
			if (clickable && Enabled && e.Action == MotionEventActions.Up)
				PerformClick();
			return clickable;
		}

		// Calls the click listener and Click handlers (Android calls them whether or not the view is enabled).
		public virtual bool PerformClick()
		{
			bool handled = clickListener != null || Click != null;
			clickListener?.OnClick(this);
			Click?.Invoke(this, EventArgs.Empty);
			return handled;
		}

		public bool PerformLongClick()
		{
			bool handled = false;
			if (LongClick != null)
			{
				var args = new LongClickEventArgs(true);
				LongClick(this, args);
				handled |= args.Handled;
			}
			return handled;
		}

		public bool RequestFocus()
		{
			if (!Focusable || Visibility != ViewStates.Visible)
				return false;
			var old = focused.TryGetTarget(out var was) ? was : null;
			focused.SetTarget(this);
			if (old != this)
			{
				old?.FocusChange?.Invoke(old, new FocusChangeEventArgs(false));
				FocusChange?.Invoke(this, new FocusChangeEventArgs(true));
			}
			return true;
		}

		public void ClearFocus()
		{
			if (IsFocused)
			{
				focused.SetTarget(null);
				FocusChange?.Invoke(this, new FocusChangeEventArgs(false));
			}
		}

		public ViewPropertyAnimator Animate() => animator ??= new ViewPropertyAnimator(this);

		// The animation starts on the looper's next turn (Android starts it on the next frame) and ends at once.
		public void StartAnimation(Android.Views.Animations.Animation animation)
		{
			Animation = animation;
			animation?.Schedule(this);
		}

		// An animation that has not started yet never starts; one that is running ends now.
		public void ClearAnimation()
		{
			var animation = Animation;
			Animation = null;
			animation?.Detach();
		}

		public void RequestLayout()
		{
		}

		public void AddOnLayoutChangeListener(IOnLayoutChangeListener listener) => layoutListeners.Add(listener);

		protected virtual void OnAttachedToWindow()
		{
		}

		protected virtual void OnDetachedFromWindow()
		{
		}

		// The size from the specs.
		protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec) => SetMeasuredDimension(MeasureSpec.GetSize(widthMeasureSpec), MeasureSpec.GetSize(heightMeasureSpec));

		protected void SetMeasuredDimension(int measuredWidth, int measuredHeight)
		{
			this.measuredWidth = measuredWidth;
			this.measuredHeight = measuredHeight;
		}

		// Nothing of a plain view is kept; a view that keeps state returns it (a Bundle, say).
		protected virtual Android.OS.IParcelable OnSaveInstanceState() => null;

		protected virtual void OnRestoreInstanceState(Android.OS.IParcelable state)
		{
		}

		// The view and everything under it attach (parents first, then OnMeasure once and the layout
		// change listeners, as the first layout pass does).
		internal void DispatchAttachedToWindow()
		{
			if (Attached)
				return;
			var attached = new List<View>();
			Attach(attached);
			foreach (var view in attached)
				view.Measure();
			foreach (var view in attached)
				view.Laid();
		}

		void Attach(List<View> attached)
		{
			if (Attached)
				return;
			Attached = true;
			attached.Add(this);
			OnAttachedToWindow();
			if (this is ViewGroup group)
			{
				foreach (var child in group.Children)
					child.Attach(attached);
			}
		}

		// Children first, then the view.
		internal void DispatchDetachedFromWindow()
		{
			if (!Attached)
				return;
			if (this is ViewGroup group)
			{
				foreach (var child in group.Children)
					child.DispatchDetachedFromWindow();
			}
			Attached = false;
			OnDetachedFromWindow();
		}

		void Measure()
		{
			int width = LayoutParameters != null && LayoutParameters.Width >= 0 ? LayoutParameters.Width : 0;
			int height = LayoutParameters != null && LayoutParameters.Height >= 0 ? LayoutParameters.Height : 0;
			OnMeasure(MeasureSpec.MakeMeasureSpec(width, MeasureSpecMode.Exactly), MeasureSpec.MakeMeasureSpec(height, MeasureSpecMode.Exactly));
		}

		void Laid()
		{
			foreach (var listener in layoutListeners.ToList())
				listener.OnLayoutChange(this, 0, 0, 0, 0, 0, 0, 0, 0);
		}

		static int? Padding(IAttributeSet attrs, string name)
		{
			string value = attrs.GetAttributeValue(HostResources.AndroidNs, name);
			return value == null ? null : HostResources.Pixels(value);
		}

		public void GetHitRect(Android.Graphics.Rect outRect) => outRect.Set(0, 0, 0, 0);

		public void GetLocationOnScreen(int[] outLocation)
		{
			outLocation[0] = 0;
			outLocation[1] = 0;
		}

		public bool Post(Action action) => new Handler(Looper.MainLooper).Post(action);
		public bool PostDelayed(Action action, long delayMillis) => new Handler(Looper.MainLooper).PostDelayed(action, delayMillis);

		public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);
		public View FindViewById(int id) => id == NoId ? null : FindViewTraversal(id);

		internal virtual View FindViewTraversal(int id) => Id == id ? this : null;

		protected virtual void OnFinishInflate()
		{
		}

		internal void PerformFinishInflate() => OnFinishInflate();

		// What DumpScreen shows after the type and id (text, state).
		internal virtual string DumpText() => null;

		public class LongClickEventArgs : EventArgs
		{
			public LongClickEventArgs(bool handled) => Handled = handled;

			public bool Handled { get; set; }
		}

		public interface IOnClickListener : IJavaObject
		{
			void OnClick(View v);
		}

		public interface IOnTouchListener : IJavaObject
		{
			bool OnTouch(View v, MotionEvent e);
		}

		public interface IOnKeyListener : IJavaObject
		{
			bool OnKey(View v, [GeneratedEnum] Keycode keyCode, KeyEvent e);
		}

		public interface IOnLayoutChangeListener : IJavaObject
		{
			void OnLayoutChange(View v, int left, int top, int right, int bottom, int oldLeft, int oldTop, int oldRight, int oldBottom);
		}

		public class TouchEventArgs : EventArgs
		{
			public TouchEventArgs(bool handled, MotionEvent e)
			{
				Handled = handled;
				Event = e;
			}

			public bool Handled { get; set; }
			public MotionEvent Event { get; }
		}

		// A size and a mode in one int, as Android packs them.
		public static class MeasureSpec
		{
			const int ModeMask = unchecked((int)0xC0000000);

			public static int MakeMeasureSpec(int size, MeasureSpecMode mode) => (size & ~ModeMask) | ((int)mode & ModeMask);
			public static int GetSize(int measureSpec) => measureSpec & ~ModeMask;
		}

		public bool IsFocusable => Focusable;

		// The view that has the focus, in whichever window.
		internal static View FocusedView => focused.TryGetTarget(out var view) ? view : null;

		// Every view here is in the one window.
		public Android.OS.IBinder WindowToken => Android.OS.Binder.Window;

		public int ScrollY { get; private set; }

		public void ScrollTo(int x, int y) => ScrollY = y;

		public Android.Content.Res.ColorStateList BackgroundTintList { get; set; }

		// RequestFocus and ClearFocus tell it (the view that loses the focus too).
		public event EventHandler<FocusChangeEventArgs> FocusChange;

		public class FocusChangeEventArgs : EventArgs
		{
			public FocusChangeEventArgs(bool hasFocus) => HasFocus = hasFocus;

			public bool HasFocus { get; }
		}

		// Nothing is drawn, so there is nothing to draw again; nothing is laid out, so the width is 0.
		public void Invalidate()
		{
		}

		public int Width => 0;
		public bool SaveFromParentEnabled { get; set; } = true;

		public float Rotation { get; set; }
		public float TranslationY { get; set; }
	}

	public enum MeasureSpecMode
	{
		Unspecified = 0,
		Exactly = 1073741824,
		AtMost = -2147483648,
	}

	public enum MotionEventActions
	{
		Down = 0,
		Up = 1,
		Move = 2,
		Cancel = 3,
		Outside = 4,
	}

	// A touch a test makes with Obtain and hands to View.DispatchTouchEvent.
	public sealed class MotionEvent : Java.Lang.Object
	{
		MotionEvent()
		{
		}

		public MotionEventActions Action { get; private set; }

		public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState) => new MotionEvent { Action = action };
	}

	// Handed to an editor action listener (an IME action comes without one: null) and to a key listener.
	public class KeyEvent : Java.Lang.Object
	{
		public KeyEvent(KeyEventActions action, Keycode code)
		{
			Action = action;
			KeyCode = code;
		}

		public KeyEventActions Action { get; }
		public Keycode KeyCode { get; }
	}

	public enum KeyEventActions
	{
		Down = 0,
		Up = 1,
	}

	public enum Keycode
	{
		Enter = 66,
	}

	public class ViewGroup : View, IViewParent
	{
		readonly List<View> children = new List<View>();

		public ViewGroup(Context context) : base(context)
		{
		}

		public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		public ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs)
		{
		}

		public ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs)
		{
		}

		protected ViewGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public int ChildCount => children.Count;
		public View GetChildAt(int index) => index >= 0 && index < children.Count ? children[index] : null;
		public int IndexOfChild(View child) => children.IndexOf(child);

		internal List<View> Children => children.ToList();

		// Nothing intercepts here: a touch goes to the view it is dispatched to.
		public void RequestDisallowInterceptTouchEvent(bool disallowIntercept)
		{
		}

		public virtual void AddView(View child) => AddView(child, -1);

		// A child without layout parameters gets wrap_content both ways; under an attached parent it attaches.
		public virtual void AddView(View child, int index)
		{
			if (child.Parent != null)
				throw new Java.Lang.IllegalStateException("The specified child already has a parent. You must call removeView() on the child's parent first.");
			child.LayoutParameters ??= new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
			child.Parent = this;
			children.Insert(index < 0 || index > children.Count ? children.Count : index, child);
			if (Attached)
				child.DispatchAttachedToWindow();
		}

		public virtual void RemoveView(View view)
		{
			if (children.Remove(view))
			{
				view.Parent = null;
				view.DispatchDetachedFromWindow();
			}
		}

		public virtual void RemoveAllViews()
		{
			var removed = children.ToList();
			children.Clear();
			foreach (var child in removed)
			{
				child.Parent = null;
				child.DispatchDetachedFromWindow();
			}
		}

		// Puts a child at another index without detaching it (a list reordering its rows).
		internal void MoveChild(View child, int index)
		{
			if (children.Remove(child))
				children.Insert(Math.Min(index, children.Count), child);
		}

		internal override View FindViewTraversal(int id)
		{
			if (Id == id)
				return this;
			foreach (var child in children)
			{
				var found = child.FindViewTraversal(id);
				if (found != null)
					return found;
			}
			return null;
		}

		// Width and height in pixels, or MatchParent / WrapContent.
		public class LayoutParams : Java.Lang.Object
		{
			public const int MatchParent = -1;
			public const int WrapContent = -2;

			public LayoutParams(int width, int height)
			{
				Width = width;
				Height = height;
			}

			public int Width { get; set; }
			public int Height { get; set; }
		}

		public class MarginLayoutParams : LayoutParams
		{
			public MarginLayoutParams(int width, int height) : base(width, height)
			{
			}

			public int LeftMargin { get; set; }
			public int TopMargin { get; set; }
			public int RightMargin { get; set; }
			public int BottomMargin { get; set; }

			public void SetMargins(int left, int top, int right, int bottom)
			{
				LeftMargin = left;
				TopMargin = top;
				RightMargin = right;
				BottomMargin = bottom;
			}
		}
	}

	public class InflateException : Java.Lang.RuntimeException
	{
		public InflateException(string message) : base(message)
		{
		}
	}

	// Thrown by Dialog.Show when the dialog's activity is destroyed.
	public class WindowManagerBadTokenException : Java.Lang.RuntimeException
	{
		public WindowManagerBadTokenException(string message) : base(message)
		{
		}
	}

	[Flags]
	public enum GravityFlags
	{
		NoGravity = 0,
		CenterHorizontal = 1,
		Left = 3,
		Right = 5,
		CenterVertical = 16,
		Center = 17,
		Top = 48,
		Bottom = 80,
	}

	// A context with a theme over another (the theme changes nothing here); the host counts a dialog made
	// with one as its base activity's.
	public class ContextThemeWrapper : Context
	{
		public ContextThemeWrapper(Context @base, int themeResId)
		{
			BaseContext = @base ?? throw new ArgumentNullException(nameof(@base));
			ThemeResId = themeResId;
		}

		internal Context BaseContext { get; }
		internal int ThemeResId { get; }

		public override Context ApplicationContext => BaseContext.ApplicationContext;
		public override string PackageName => BaseContext.PackageName;
		public override Android.Content.Res.Resources Resources => BaseContext.Resources;
		public override void StartActivity(Intent intent) => BaseContext.StartActivity(intent);

		// The context under any wrappers.
		internal static Context Unwrap(Context context)
		{
			while (context is ContextThemeWrapper wrapper)
				context = wrapper.BaseContext;
			return context;
		}
	}

	// View.Animate(): the properties set are applied when it starts (Start, or the looper's next turn, as
	// Android starts it on the next frame); it completes at once and its end action runs from the looper.
	public class ViewPropertyAnimator : Java.Lang.Object
	{
		readonly View view;
		readonly List<Action<View>> changes = new List<Action<View>>();
		Java.Lang.IRunnable endAction;
		bool scheduled;

		internal ViewPropertyAnimator(View view) => this.view = view;

		internal long Duration { get; private set; } = 300;

		public ViewPropertyAnimator Alpha(float value) => Change(v => v.Alpha = value);
		public ViewPropertyAnimator ScaleX(float value) => Change(v => v.ScaleX = value);
		public ViewPropertyAnimator ScaleY(float value) => Change(v => v.ScaleY = value);

		public ViewPropertyAnimator SetDuration(long duration)
		{
			if (duration < 0)
				throw new Java.Lang.IllegalArgumentException("Animators cannot have negative duration: " + duration);
			Duration = duration;
			return this;
		}

		// Runs once, when this animation ends.
		public ViewPropertyAnimator WithEndAction(Java.Lang.IRunnable runnable)
		{
			endAction = runnable;
			Schedule();
			return this;
		}

		public void Start()
		{
			if (changes.Count == 0 && endAction == null)
				return;
			foreach (var change in changes)
				change(view);
			changes.Clear();
			var ending = endAction;
			endAction = null;
			if (ending != null)
				new Handler(Looper.MainLooper).Post(ending.Run);
		}

		ViewPropertyAnimator Change(Action<View> change)
		{
			changes.Add(change);
			Schedule();
			return this;
		}

		void Schedule()
		{
			if (scheduled)
				return;
			scheduled = true;
			new Handler(Looper.MainLooper).Post(() =>
			{
				scheduled = false;
				Start();
			});
		}

		public ViewPropertyAnimator Rotation(float value) => Change(v => v.Rotation = value);
		public ViewPropertyAnimator TranslationY(float value) => Change(v => v.TranslationY = value);

		// The listener hears the end once the changes are made.
		public ViewPropertyAnimator SetListener(Android.Animation.Animator.IAnimatorListener listener)
		{
			endAction = new Java.Lang.Runnable(() => listener?.OnAnimationEnd(null));
			Schedule();
			return this;
		}
	}

	// Reads Resources/layout/<name>.xml (the name comes from the app's Resource.Layout) and builds the
	// views: Android and AndroidX names map to the stand-in's classes, others to the app's own views.
	public class LayoutInflater : Java.Lang.Object
	{
		readonly FragmentManager fragments;

		internal LayoutInflater(Context context, FragmentManager fragments)
		{
			Context = context;
			this.fragments = fragments;
		}

		public Context Context { get; }

		public static LayoutInflater From(Context context) => context is Activity activity ? activity.LayoutInflater : new LayoutInflater(context, null);
		public static LayoutInflater FromContext(Context context) => From(context);

		public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

		public View Inflate(int resource, ViewGroup root, bool attachToRoot) => Inflate(HostResources.Layout(resource), root, attachToRoot);

		// The element the reader is on (or comes to first), built as a layout file's root is.
		public View Inflate(System.Xml.XmlReader parser, ViewGroup root) => Inflate(parser, root, root != null);

		public View Inflate(System.Xml.XmlReader parser, ViewGroup root, bool attachToRoot)
		{
			parser.MoveToContent();
			return Inflate((XElement)XNode.ReadFrom(parser), root, attachToRoot);
		}

		View Inflate(XElement element, ViewGroup root, bool attachToRoot)
		{
			if (element.Name.LocalName == "merge")
			{
				if (root == null || !attachToRoot)
					throw new InflateException("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
				BuildChildren(element, root);
				return root;
			}
			var view = Build(element, root);
			if (root != null && attachToRoot)
			{
				root.AddView(view);
				return root;
			}
			return view;
		}

		// One element: the view, or an <include>/<fragment> standing for one; null when nothing is added.
		View Build(XElement element, ViewGroup parent)
		{
			string name = element.Name.LocalName;
			var attrs = new XmlAttributeSet(element);
			if (name == "include")
				return Include(element, attrs, parent);
			if (name == "fragment")
				return InflateFragment(attrs, parent);
			if (name == "requestFocus")
				return null;
			var type = HostResources.ViewType(name) ?? throw new InflateException($"{attrs.PositionDescription}: Error inflating class {name}");
			var constructor = type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) }) ?? throw new InflateException($"{attrs.PositionDescription}: Error inflating class {name}: no ({nameof(Context)}, {nameof(IAttributeSet)}) constructor");
			View view;
			try
			{
				view = (View)constructor.Invoke(new object[] { Context, attrs });
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
			if (view is ViewGroup group)
				BuildChildren(element, group);
			view.PerformFinishInflate();
			return view;
		}

		void BuildChildren(XElement element, ViewGroup parent)
		{
			foreach (var child in element.Elements())
			{
				var view = Build(child, parent);
				if (view != null && view.Parent == null)
					parent.AddView(view);
			}
		}

		// <include layout="@layout/x"/>: its id and visibility, when given, replace those of the included root.
		View Include(XElement element, XmlAttributeSet attrs, ViewGroup parent)
		{
			string layout = attrs.GetAttributeValue(null, "layout") ?? throw new InflateException($"{attrs.PositionDescription}: You must specify a layout in the include tag");
			var included = HostResources.Layout(HostResources.Reference(layout));
			if (included.Name.LocalName == "merge")
			{
				BuildChildren(included, parent);
				return null;
			}
			var view = Build(included, parent);
			string id = attrs.Android("id");
			if (id != null)
				view.Id = HostResources.IdFor(id);
			var visibility = HostResources.Visibility(attrs.Android("visibility"));
			if (visibility != null)
				view.Visibility = visibility.Value;
			return view;
		}

		// <fragment android:name="..."/>: the fragment is made by name and added to this inflater's fragment manager.
		View InflateFragment(XmlAttributeSet attrs, ViewGroup parent)
		{
			string className = attrs.Android("name") ?? attrs.GetAttributeValue(null, "class");
			if (fragments == null)
				throw new InflateException($"{attrs.PositionDescription}: <fragment> {className} needs a FragmentActivity or a parent fragment");
			var type = HostResources.AppType(className) ?? throw new InflateException($"{attrs.PositionDescription}: Error inflating class fragment: no class {className}");
			var fragment = (Fragment)Activator.CreateInstance(type);
			string id = attrs.Android("id");
			return fragments.InflateFragment(fragment, parent, id == null ? parent?.Id ?? 0 : HostResources.IdFor(id), attrs.Android("tag"));
		}
	}

	public interface IMenu : IJavaObject
	{
		bool HasVisibleItems { get; }
		IMenuItem Add(string title);
		IMenuItem Add(int groupId, int itemId, int order, string title);
		void Clear();
		IMenuItem FindItem(int id);
		IMenuItem GetItem(int index);
		bool PerformIdentifierAction(int id, [GeneratedEnum] MenuPerformFlags flags);
		void RemoveItem(int id);
		int Size();
		void SetGroupCheckable(int group, bool checkable, bool exclusive);
	}

	public interface ISubMenu : IMenu
	{
		IMenuItem Item { get; }
	}

	public interface IMenuItem : IJavaObject
	{
		int GroupId { get; }
		int ItemId { get; }
		int Order { get; }
		Java.Lang.ICharSequence TitleFormatted { get; }
		bool IsCheckable { get; }
		bool IsChecked { get; }
		bool IsEnabled { get; }
		bool IsVisible { get; }
		bool HasSubMenu { get; }
		ISubMenu SubMenu { get; }
		IMenuItem SetCheckable(bool checkable);
		IMenuItem SetChecked(bool @checked);
		IMenuItem SetEnabled(bool enabled);
		IMenuItem SetIcon(int iconRes);
		void SetShowAsAction([GeneratedEnum] ShowAsAction actionEnum);
		IMenuItem SetTitle(string title);
		IMenuItem SetTitle(int title);
		IMenuItem SetVisible(bool visible);
		View ActionView { get; }
		bool ExpandActionView();
	}

	[Flags]
	public enum MenuPerformFlags
	{
		None = 0,
		PerformNoClose = 1,
		AlwaysPerformClose = 2,
	}

	[Flags]
	public enum ShowAsAction
	{
		Never = 0,
		IfRoom = 1,
		Always = 2,
		WithText = 4,
		CollapseActionView = 8,
	}

	// A menu's items; PerformIdentifierAction hands the item to the root menu's callback.
	class MenuBuilder : Java.Lang.Object, IMenu
	{
		internal readonly List<MenuItemImpl> Items = new List<MenuItemImpl>();
		readonly MenuBuilder root;

		internal MenuBuilder(Context context, Func<IMenuItem, bool> callback)
		{
			Context = context;
			Callback = callback;
		}

		MenuBuilder(MenuBuilder root, MenuItemImpl item) : this(root.Context, null)
		{
			this.root = root;
			Item = item;
		}

		internal Context Context { get; }
		internal Func<IMenuItem, bool> Callback { get; set; }
		internal MenuBuilder Root => root ?? this;
		internal IEnumerable<MenuItemImpl> AllItems => Items.SelectMany(i => i.Sub == null ? new[] { i } : new[] { i }.Concat(i.Sub.AllItems));
		public IMenuItem Item { get; }

		public bool HasVisibleItems => Items.Any(i => i.IsVisible);
		public IMenuItem Add(string title) => Add(0, 0, 0, title);

		public IMenuItem Add(int groupId, int itemId, int order, string title)
		{
			var item = new MenuItemImpl(this, groupId, itemId, order, title);
			int at = Items.FindIndex(i => i.Order > order);
			Items.Insert(at < 0 ? Items.Count : at, item);
			return item;
		}

		internal SubMenuBuilder AddSubMenu(int groupId, int itemId, int order, string title)
		{
			var item = (MenuItemImpl)Add(groupId, itemId, order, title);
			item.Sub = new SubMenuBuilder(root ?? this, item);
			return item.Sub;
		}

		public void Clear() => Items.Clear();

		public IMenuItem FindItem(int id)
		{
			foreach (var item in Items)
			{
				if (item.ItemId == id)
					return item;
				var inner = item.Sub?.FindItem(id);
				if (inner != null)
					return inner;
			}
			return null;
		}

		public IMenuItem GetItem(int index) => Items[index];

		public bool PerformIdentifierAction(int id, [GeneratedEnum] MenuPerformFlags flags)
		{
			var item = (MenuItemImpl)FindItem(id);
			return item != null && item.Invoke();
		}

		internal bool Invoke(MenuItemImpl item) => Root.Callback?.Invoke(item) ?? false;

		public void RemoveItem(int id) => Items.RemoveAll(i => i.ItemId == id);

		public int Size() => Items.Count;

		// The group's items become checkable (exclusive: checking one unchecks the others).
		public void SetGroupCheckable(int group, bool checkable, bool exclusive)
		{
			foreach (var item in Items.Where(i => i.GroupId == group))
			{
				item.SetCheckable(checkable);
				item.Exclusive = exclusive;
			}
		}

		internal sealed class SubMenuBuilder : MenuBuilder, ISubMenu
		{
			internal SubMenuBuilder(MenuBuilder root, MenuItemImpl item) : base(root, item)
			{
			}
		}
	}

	sealed class MenuItemImpl : Java.Lang.Object, IMenuItem
	{
		readonly MenuBuilder menu;
		string title;

		internal MenuItemImpl(MenuBuilder menu, int groupId, int itemId, int order, string title)
		{
			this.menu = menu;
			GroupId = groupId;
			ItemId = itemId;
			Order = order;
			this.title = title;
		}

		internal MenuBuilder.SubMenuBuilder Sub { get; set; }
		internal bool Exclusive { get; set; }
		internal string Title => title;

		public int GroupId { get; }
		public int ItemId { get; }
		public int Order { get; }
		public Java.Lang.ICharSequence TitleFormatted => title == null ? null : new Java.Lang.String(title);
		public bool IsCheckable { get; private set; }
		public bool IsChecked { get; private set; }
		public bool IsEnabled { get; private set; } = true;
		public bool IsVisible { get; private set; } = true;
		public bool HasSubMenu => Sub != null;
		public ISubMenu SubMenu => Sub;
		public View ActionView { get; internal set; }
		internal bool ActionViewExpanded { get; private set; }

		public bool ExpandActionView()
		{
			ActionViewExpanded = ActionView != null;
			return ActionViewExpanded;
		}

		public IMenuItem SetCheckable(bool checkable)
		{
			IsCheckable = checkable;
			return this;
		}

		// In a group with single checking, checking one unchecks the others.
		public IMenuItem SetChecked(bool @checked)
		{
			if (@checked && Exclusive)
			{
				foreach (var other in menu.Items.Where(i => i != this && i.GroupId == GroupId))
					other.IsChecked = false;
			}
			IsChecked = @checked;
			return this;
		}

		// As a NavigationView checks the selected item: the only checked one in the whole menu.
		internal void SetExclusiveChecked()
		{
			foreach (var item in menu.Root.AllItems)
				item.IsChecked = item == this;
		}

		public IMenuItem SetEnabled(bool enabled)
		{
			IsEnabled = enabled;
			return this;
		}

		public IMenuItem SetIcon(int iconRes) => this;

		public void SetShowAsAction([GeneratedEnum] ShowAsAction actionEnum)
		{
		}

		public IMenuItem SetTitle(string title)
		{
			this.title = title;
			return this;
		}

		public IMenuItem SetTitle(int title) => SetTitle(menu.Context.GetString(title));

		public IMenuItem SetVisible(bool visible)
		{
			IsVisible = visible;
			return this;
		}

		internal bool Invoke() => IsEnabled && (HasSubMenu || menu.Invoke(this));

		public override string ToString() => title;
	}

	// Reads Resources/menu/<name>.xml: items, groups (checkableBehavior), sub-menus and an item's app:actionViewClass.
	public class MenuInflater : Java.Lang.Object
	{
		readonly Context context;

		public MenuInflater(Context context) => this.context = context;

		public void Inflate(int menuRes, IMenu menu) => Fill(HostResources.Menu(menuRes), (MenuBuilder)menu, 0, true, true, false, false);

		void Fill(XElement element, MenuBuilder menu, int groupId, bool visible, bool enabled, bool checkable, bool exclusive)
		{
			foreach (var child in element.Elements())
			{
				var attrs = new XmlAttributeSet(child);
				string id = attrs.Android("id");
				int itemId = id == null ? 0 : HostResources.IdFor(id);
				if (child.Name.LocalName == "group")
				{
					string behavior = attrs.Android("checkableBehavior");
					Fill(child, menu, itemId, attrs.GetAttributeBooleanValue(HostResources.AndroidNs, "visible", visible), attrs.GetAttributeBooleanValue(HostResources.AndroidNs, "enabled", enabled),
						behavior == "single" || behavior == "all", behavior == "single");
					continue;
				}
				if (child.Name.LocalName != "item")
					continue;
				string title = HostResources.Text(attrs.Android("title"));
				int order = attrs.GetAttributeIntValue(HostResources.AndroidNs, "orderInCategory", 0);
				var sub = child.Element("menu");
				var item = sub != null ? (MenuItemImpl)menu.AddSubMenu(groupId, itemId, order, title).Item : (MenuItemImpl)menu.Add(groupId, itemId, order, title);
				item.Exclusive = exclusive;
				item.SetVisible(attrs.GetAttributeBooleanValue(HostResources.AndroidNs, "visible", visible));
				item.SetEnabled(attrs.GetAttributeBooleanValue(HostResources.AndroidNs, "enabled", enabled));
				item.SetCheckable(attrs.GetAttributeBooleanValue(HostResources.AndroidNs, "checkable", checkable));
				item.SetChecked(attrs.GetAttributeBooleanValue(HostResources.AndroidNs, "checked", false));
				string actionViewClass = attrs.App("actionViewClass");
				if (actionViewClass != null)
					item.ActionView = (View)Activator.CreateInstance(HostResources.ViewType(actionViewClass), context);
				if (sub != null)
					Fill(sub, item.Sub, 0, true, true, false, false);
			}
		}
	}

	[Flags]
	public enum WindowManagerFlags
	{
		KeepScreenOn = 128,
		Fullscreen = 1024,
		Secure = 8192,
	}

	[Flags]
	public enum SoftInput
	{
		StateUnspecified = 0,
		StateHidden = 2,
		StateAlwaysHidden = 3,
		StateVisible = 4,
		AdjustResize = 16,
		AdjustPan = 32,
	}

	public enum WindowFeatures
	{
		NoTitle = 1,
	}

	public class Window : Java.Lang.Object
	{
		internal Window()
		{
		}

		public WindowManagerFlags Flags { get; private set; }
		public SoftInput SoftInputMode { get; private set; }
		public Android.Graphics.Drawables.Drawable Background { get; private set; }

		public void SetBackgroundDrawable(Android.Graphics.Drawables.Drawable drawable) => Background = drawable;

		public void AddFlags(WindowManagerFlags flags) => Flags |= flags;
		public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask) => Flags = (Flags & ~mask) | (flags & mask);
		public void SetSoftInputMode(SoftInput mode) => SoftInputMode = mode;
	}
}

namespace Android.Views.InputMethods
{
	public enum ImeAction
	{
		ImeNull = 0,
		None = 1,
		Go = 2,
		Search = 3,
		Send = 4,
		Next = 5,
		Done = 6,
		Previous = 7,
	}

	public enum ShowFlags
	{
		Forced = 2,
	}

	public enum HideSoftInputFlags
	{
		None = 0,
	}

	// There is no keyboard to show: toggling it does nothing.
	public class InputMethodManager : Java.Lang.Object
	{
		public void ToggleSoftInput(ShowFlags showFlags, HideSoftInputFlags hideFlags)
		{
		}

		public bool HideSoftInputFromWindow(Android.OS.IBinder windowToken, HideSoftInputFlags flags) => windowToken != null;
	}
}
