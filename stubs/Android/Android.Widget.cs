// Stand-in for Android.Widget: the plain widgets and layouts. Values set are values read; setting Text fires
// the text watchers and events (an EditText cuts it to its length filter first), setting Checked fires
// CheckedChange; Toast.Show records its text on the host.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
	public enum Orientation
	{
		Horizontal = 0,
		Vertical = 1,
	}

	public enum ToastLength
	{
		Short = 0,
		Long = 1,
	}

	public class TextView : View
	{
		readonly List<ITextWatcher> watchers = new List<ITextWatcher>();
		string text = "";

		public TextView(Context context) : base(context)
		{
		}

		public TextView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			if (attrs == null)
				return;
			text = HostResources.Text(attrs.GetAttributeValue(HostResources.AndroidNs, "text")) ?? "";
			Hint = HostResources.Text(attrs.GetAttributeValue(HostResources.AndroidNs, "hint"));
		}

		public TextView(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs)
		{
		}

		public TextView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context, attrs)
		{
		}

		protected TextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public event EventHandler<TextChangedEventArgs> BeforeTextChanged;
		public event EventHandler<TextChangedEventArgs> TextChanged;
		public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;

		// Setting it (even to the same text) runs the watchers and events, as setText does.
		public virtual string Text
		{
			get => text;
			set
			{
				value ??= "";
				string before = text;
				var old = new Java.Lang.String(before);
				foreach (var watcher in watchers.ToList())
					watcher.BeforeTextChanged(old, 0, before.Length, value.Length);
				BeforeTextChanged?.Invoke(this, new TextChangedEventArgs(before, 0, before.Length, value.Length));
				text = value;
				var now = new Java.Lang.String(value);
				foreach (var watcher in watchers.ToList())
					watcher.OnTextChanged(now, 0, before.Length, value.Length);
				TextChanged?.Invoke(this, new TextChangedEventArgs(value, 0, before.Length, value.Length));
				var editable = EditableText;
				foreach (var watcher in watchers.ToList())
					watcher.AfterTextChanged(editable);
				AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs(editable));
			}
		}

		public Java.Lang.ICharSequence TextFormatted
		{
			get => new Java.Lang.String(text);
			set => Text = value?.ToString();
		}

		public IEditable EditableText => new ViewEditable(this);
		public string Hint { get; set; }
		public string Error { get; set; }

		public void SetText(int resid) => Text = Context.GetString(resid);
		public void SetText(string text, BufferType type) => Text = text;
		public void SetText(Java.Lang.ICharSequence text, BufferType type) => Text = text?.ToString();
		public void SetHint(int resid) => Hint = Context.GetString(resid);
		public int Length() => text.Length;

		// The style resource last applied.
		internal int TextAppearance { get; private set; }

		public void SetTextAppearance(int resId) => TextAppearance = resId;
		public void SetTextAppearance(Context context, int resId) => TextAppearance = resId;

		public void AddTextChangedListener(ITextWatcher watcher) => watchers.Add(watcher);
		public void RemoveTextChangedListener(ITextWatcher watcher) => watchers.Remove(watcher);

		internal override string DumpText()
		{
			string shown = "\"" + text + "\"";
			if (text.Length == 0 && !string.IsNullOrEmpty(Hint))
				shown += " hint=\"" + Hint + "\"";
			if (!string.IsNullOrEmpty(Error))
				shown += " error=\"" + Error + "\"";
			return shown;
		}

		public enum BufferType
		{
			Normal = 0,
			Spannable = 1,
			Editable = 2,
		}
	}

	public class EditText : TextView
	{
		IInputFilter[] filters = new IInputFilter[0];

		public EditText(Context context) : base(context) => Focusable = true;
		public EditText(Context context, IAttributeSet attrs) : base(context, attrs) => Focusable = true;
		public EditText(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs) { }
		protected EditText(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public override string Text
		{
			get => base.Text;
			set
			{
				foreach (var filter in filters.OfType<InputFilterLengthFilter>())
				{
					if (value != null && value.Length > filter.Max)
						value = value.Substring(0, Math.Max(0, filter.Max));
				}
				base.Text = value;
			}
		}

		public void SetFilters(IInputFilter[] filters) => this.filters = filters ?? new IInputFilter[0];

		public void SetSelection(int index)
		{
		}

		public void SelectAll()
		{
		}
	}

	public class Button : TextView
	{
		public Button(Context context) : base(context) { }
		public Button(Context context, IAttributeSet attrs) : base(context, attrs) { }
		protected Button(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
	}

	public class CompoundButton : Button
	{
		bool isChecked;
		IOnCheckedChangeListener listener;

		public CompoundButton(Context context) : base(context) { }
		public CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs) => isChecked = attrs?.GetAttributeBooleanValue(HostResources.AndroidNs, "checked", false) ?? false;
		public CompoundButton(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs) { }
		protected CompoundButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public event EventHandler<CheckedChangeEventArgs> CheckedChange;

		// A change fires the listener and CheckedChange; setting the same value fires nothing.
		public virtual bool Checked
		{
			get => isChecked;
			set
			{
				if (isChecked == value)
					return;
				isChecked = value;
				listener?.OnCheckedChanged(this, value);
				CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
				OnCheckedChanged(value);
			}
		}

		internal virtual void OnCheckedChanged(bool value)
		{
		}

		public virtual void Toggle() => Checked = !Checked;

		public void SetOnCheckedChangeListener(IOnCheckedChangeListener listener) => this.listener = listener;

		public override bool PerformClick()
		{
			Toggle();
			return base.PerformClick();
		}

		internal override string DumpText() => base.DumpText() + (Checked ? " checked" : "");

		public class CheckedChangeEventArgs : EventArgs
		{
			public CheckedChangeEventArgs(bool isChecked) => IsChecked = isChecked;

			public bool IsChecked { get; }
		}

		public interface IOnCheckedChangeListener : IJavaObject
		{
			void OnCheckedChanged(CompoundButton buttonView, bool isChecked);
		}
	}

	public class CheckBox : CompoundButton
	{
		public CheckBox(Context context) : base(context) { }
		public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs) { }
		protected CheckBox(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
	}

	public class Switch : CompoundButton
	{
		public Switch(Context context) : base(context) { }
		public Switch(Context context, IAttributeSet attrs) : base(context, attrs) { }
		protected Switch(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
	}

	// Checking one unchecks the others of its RadioGroup; a click never unchecks it.
	public class RadioButton : CompoundButton
	{
		public RadioButton(Context context) : base(context) { }
		public RadioButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
		protected RadioButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public override void Toggle()
		{
			if (!Checked)
				Checked = true;
		}

		internal override void OnCheckedChanged(bool value)
		{
			if (value && Parent is RadioGroup group)
				group.Check(Id);
		}
	}

	public class ProgressBar : View
	{
		public ProgressBar(Context context) : base(context) { }
		public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
		protected ProgressBar(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public bool Indeterminate { get; set; }
		public int Max { get; set; } = 100;
		public int Progress { get; set; }
	}

	public class ImageView : View
	{
		public ImageView(Context context) : base(context) { }
		public ImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public ImageView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
		public ImageView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs) { }
		protected ImageView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		internal int ImageResource { get; private set; }
		internal Android.Graphics.Drawables.Drawable Drawable { get; private set; }
		internal Android.Content.Res.ColorStateList ImageTintList { get; set; }

		public void SetImageResource(int resId)
		{
			ImageResource = resId;
			Drawable = null;
		}

		public void SetImageDrawable(Android.Graphics.Drawables.Drawable drawable)
		{
			Drawable = drawable;
			ImageResource = drawable?.ResourceId ?? 0;
		}
	}

	public class ImageButton : ImageView
	{
		public ImageButton(Context context) : base(context) { }
		public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
		protected ImageButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
	}

	public class FrameLayout : ViewGroup
	{
		public FrameLayout(Context context) : base(context) { }
		public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
		public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs) { }
		protected FrameLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
	}

	public class LinearLayout : ViewGroup
	{
		public LinearLayout(Context context) : base(context) { }
		public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) => Orientation = attrs?.GetAttributeValue(HostResources.AndroidNs, "orientation") == "vertical" ? Orientation.Vertical : Orientation.Horizontal;
		public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs) { }
		public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context, attrs) { }
		protected LinearLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public Orientation Orientation { get; set; }
		internal GravityFlags HorizontalGravity { get; private set; }

		public void SetHorizontalGravity(GravityFlags horizontalGravity) => HorizontalGravity = horizontalGravity;
	}

	// Its rows stack vertically.
	public class TableLayout : LinearLayout
	{
		public TableLayout(Context context) : base(context) => Orientation = Orientation.Vertical;
		public TableLayout(Context context, IAttributeSet attrs) : base(context, attrs) => Orientation = Orientation.Vertical;
		protected TableLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
	}

	public class TableRow : LinearLayout
	{
		public TableRow(Context context) : base(context) { }
		public TableRow(Context context, IAttributeSet attrs) : base(context, attrs) => Orientation = Orientation.Horizontal;
		protected TableRow(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
	}

	public class RelativeLayout : ViewGroup
	{
		public RelativeLayout(Context context) : base(context) { }
		public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public RelativeLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
		public RelativeLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs) { }
		protected RelativeLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
	}

	public class ScrollView : FrameLayout
	{
		public ScrollView(Context context) : base(context) { }
		public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
		protected ScrollView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public int ScrollY { get; private set; }

		public void ScrollTo(int x, int y) => ScrollY = y;
		public void SmoothScrollTo(int x, int y) => ScrollY = y;
	}

	public class RadioGroup : LinearLayout
	{
		IOnCheckedChangeListener listener;

		public RadioGroup(Context context) : base(context) { }
		public RadioGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }
		protected RadioGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public event EventHandler<CheckedChangeEventArgs> CheckedChange;

		public int CheckedRadioButtonId { get; private set; } = NoId;

		public override void AddView(View child, int index)
		{
			base.AddView(child, index);
			if (child is RadioButton button && button.Checked)
				Check(button.Id);
		}

		// Checks the button with this id (NoId clears) and unchecks the others.
		public void Check(int id)
		{
			if (id == CheckedRadioButtonId)
				return;
			CheckedRadioButtonId = id;
			for (int n = 0; n < ChildCount; n++)
			{
				if (GetChildAt(n) is RadioButton button)
					button.Checked = button.Id == id && id != NoId;
			}
			listener?.OnCheckedChanged(this, id);
			CheckedChange?.Invoke(this, new CheckedChangeEventArgs(id));
		}

		public void ClearCheck() => Check(NoId);

		public void SetOnCheckedChangeListener(IOnCheckedChangeListener listener) => this.listener = listener;

		public class CheckedChangeEventArgs : EventArgs
		{
			public CheckedChangeEventArgs(int checkedId) => CheckedId = checkedId;

			public int CheckedId { get; }
		}

		public interface IOnCheckedChangeListener : IJavaObject
		{
			void OnCheckedChanged(RadioGroup group, int checkedId);
		}
	}

	public class Toast : Java.Lang.Object
	{
		string text;

		Toast(string text, ToastLength duration)
		{
			this.text = text;
			Duration = duration;
		}

		public ToastLength Duration { get; set; }

		public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text, duration);
		public static Toast MakeText(Context context, int resId, ToastLength duration) => new Toast(context.GetString(resId), duration);

		public void SetText(string s) => text = s;
		public void Show() => AndroidHost.ToastShown(text);

		public void Cancel()
		{
		}
	}
}
