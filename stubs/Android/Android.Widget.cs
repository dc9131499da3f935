// Stand-in for Android.Widget: the plain widgets and layouts. Values set are values read; setting Text fires
// the text watchers and events (an EditText cuts it to its length filter first), setting Checked fires
// CheckedChange, OnEditorAction tells the editor action listener; Toast.Show records its text on the host.
// The adapter views (ListView, Spinner, ExpandableListView) make a row for every item of their
// adapter when it is set or notified (from the looper, as Android lays out on the next frame) and hold the
// rows as their children; PerformItemClick and SetSelection act on them as a user does.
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
	/// <summary>
	/// Imitates Android's widget classes without drawing anything: each setter keeps its value for
	/// DumpText and the internal getters to read back, and events and listeners fire synchronously
	/// inside the setter. Adapter views listen to their adapter's internal Changed event.
	/// DataChanged marks the rows stale and posts one LayOut to the main looper, and the
	/// layoutPosted flag stops further requests in the same turn from posting again. LayOut
	/// rebuilds the rows through MakeRow, pulls the selection back into range and tells
	/// ItemSelected only when the position differs from the last one told. ExpandableListView's
	/// RowCount rebuilds the group and child table that Row reads, so positions are valid only
	/// after RowCount has run.
	/// </summary>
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
		IOnEditorActionListener editorActionListener;

		public TextView(Context context) : base(context)
		{
		}

		public TextView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			if (attrs == null)
				return;
			// Only text and hint are read from the layout attributes here, while Android's
			// TextView also reads others such as textColor and textSize.
			text = HostResources.Text(attrs.GetAttributeValue(HostResources.AndroidNs, "text")) ?? "";
			Hint = HostResources.Text(attrs.GetAttributeValue(HostResources.AndroidNs, "hint"));
		}

		/// <summary>
		/// This constructor and the four-argument one ignore their style arguments, unlike Android,
		/// which applies the default style they name.
		/// </summary>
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
		/// <summary>
		/// Only kept here; Android's setError also puts an error icon on the view and shows the
		/// message in a popup.
		/// </summary>
		public string Error { get; set; }
		public InputTypes InputType { get; set; }
		public void SetRawInputType(InputTypes type) => InputType = type;
		public Android.Text.Method.ITransformationMethod TransformationMethod { get; set; }

		// What SetTextColor and SetTextSize set (the size in pixels).
		internal Android.Content.Res.ColorStateList TextColors { get; private set; }
		internal float TextSize { get; private set; }

		public void SetTextColor(Android.Content.Res.ColorStateList colors) => TextColors = colors;
		public void SetTextSize(ComplexUnitType unit, float size) => TextSize = TypedValue.ApplyDimension(unit, size, Context.Resources.DisplayMetrics);

		public void SetOnEditorActionListener(IOnEditorActionListener listener) => editorActionListener = listener;

		// The keyboard's action key (Done, Search...), as the IME reports it: the listener gets it without a key event.
		public virtual void OnEditorAction(Android.Views.InputMethods.ImeAction actionCode) => editorActionListener?.OnEditorAction(this, actionCode, null);

		public void SetText(int resid) => Text = Context.GetString(resid);
		public void SetText(string text, BufferType type) => Text = text;
		public void SetText(Java.Lang.ICharSequence text, BufferType type) => Text = text?.ToString();
		public int Length() => text.Length;

		// The style resource last applied.
		internal int TextAppearance { get; private set; }

		/// <summary>
		/// Both overloads only keep the id here, so TextColors and TextSize stay as they were,
		/// while Android applies the style's text color, size and typeface to the view.
		/// </summary>
		public void SetTextAppearance(int resId) => TextAppearance = resId;
		public void SetTextAppearance(Context context, int resId) => TextAppearance = resId;

		public void AddTextChangedListener(ITextWatcher watcher) => watchers.Add(watcher);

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

		public interface IOnEditorActionListener : IJavaObject
		{
			bool OnEditorAction(TextView v, [GeneratedEnum] Android.Views.InputMethods.ImeAction actionId, KeyEvent e);
		}
		// Kept only: nothing is drawn.
		public Android.Graphics.PaintFlags PaintFlags { get; set; }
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
				// Only length filters act here, and each one cuts the text to its Max. Any other
				// IInputFilter given to SetFilters is kept but ignored, unlike Android, which runs
				// every filter on the new text.
				foreach (var filter in filters.OfType<InputFilterLengthFilter>())
				{
					if (value != null && value.Length > filter.Max)
						value = value.Substring(0, Math.Max(0, filter.Max));
				}
				base.Text = value;
			}
		}

		public void SetFilters(IInputFilter[] filters) => this.filters = filters ?? new IInputFilter[0];

		/// <summary>
		/// Empty here, so the cursor does not move. Android places the cursor at index and throws
		/// IndexOutOfBoundsException when index lies outside the text.
		/// </summary>
		public void SetSelection(int index)
		{
		}

		/// <summary>
		/// Empty here; Android selects the whole text.
		/// </summary>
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

		public int Max { get; set; } = 100;
		/// <summary>
		/// Not kept in range here, so any value is stored as given, while Android's ProgressBar
		/// clamps progress to its range. SeekBar hides this property with one of its own that
		/// clamps.
		/// </summary>
		public int Progress { get; set; }
	}

	// Setting Progress tells the listener with fromUser false; Drag stands for the user's thumb move (fromUser true).
	public class SeekBar : ProgressBar
	{
		IOnSeekBarChangeListener listener;

		public SeekBar(Context context) : base(context) { }
		public SeekBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
		protected SeekBar(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public new int Progress
		{
			get => base.Progress;
			set => SetProgressFrom(value, false);
		}

		public void SetOnSeekBarChangeListener(IOnSeekBarChangeListener listener) => this.listener = listener;

		public void Drag(int progress)
		{
			listener?.OnStartTrackingTouch(this);
			SetProgressFrom(progress, true);
			listener?.OnStopTrackingTouch(this);
		}

		void SetProgressFrom(int value, bool fromUser)
		{
			value = Math.Max(0, Math.Min(Max, value));
			if (base.Progress == value)
				return;
			base.Progress = value;
			listener?.OnProgressChanged(this, value, fromUser);
		}

		public interface IOnSeekBarChangeListener : IJavaObject
		{
			void OnProgressChanged(SeekBar seekBar, int progress, bool fromUser);
			void OnStartTrackingTouch(SeekBar seekBar);
			void OnStopTrackingTouch(SeekBar seekBar);
		}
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

		public new class LayoutParams : MarginLayoutParams
		{
			public LayoutParams(int width, int height) : base(width, height)
			{
			}
		}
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

		public new class LayoutParams : MarginLayoutParams
		{
			public LayoutParams(int width, int height) : base(width, height)
			{
			}
		}
	}

	public class ScrollView : FrameLayout
	{
		public ScrollView(Context context) : base(context) { }
		public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
		protected ScrollView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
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

		/// <summary>
		/// Empty here; Android hides the toast if it is showing, or stops it from being shown.
		/// </summary>
		public void Cancel()
		{
		}
	}

	// What an adapter view shows. NotifyDataSetChanged makes the views that show it remake their rows.
	public abstract class BaseAdapter : Java.Lang.Object
	{
		public BaseAdapter()
		{
		}

		protected BaseAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		internal event Action Changed;

		public abstract int Count { get; }

		public abstract Java.Lang.Object GetItem(int position);
		public abstract long GetItemId(int position);
		public abstract View GetView(int position, View convertView, ViewGroup parent);

		public virtual void NotifyDataSetChanged() => Changed?.Invoke();
	}

	// Rows inflated from a layout whose root is a TextView showing the item's text. Without items of its own
	// (ArrayAdapter<T> has them) it has none.
	public class ArrayAdapter : BaseAdapter
	{
		readonly int resource;

		public ArrayAdapter(Context context, int resource)
		{
			Context = context;
			this.resource = resource;
		}

		protected ArrayAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public Context Context { get; }

		public override int Count => ItemCount;

		// A Java object as it is; other items as their text.
		public override Java.Lang.Object GetItem(int position)
		{
			object item = ItemAt(position);
			return item as Java.Lang.Object ?? (item == null ? null : new Java.Lang.String(item.ToString()));
		}

		public override long GetItemId(int position) => position;

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			var text = (convertView ?? LayoutInflater.From(Context).Inflate(resource, parent, false)) as TextView
				?? throw new Java.Lang.IllegalStateException("ArrayAdapter requires the resource ID to be a TextView");
			text.Text = GetItem(position)?.ToString() ?? "null";
			return text;
		}

		internal virtual int ItemCount => 0;
		internal virtual object ItemAt(int position) => throw new Java.Lang.IndexOutOfBoundsException($"Index {position} out of bounds for length 0");
	}

	// The list given is the adapter's (a change to it shows after NotifyDataSetChanged).
	public class ArrayAdapter<T> : ArrayAdapter
	{
		readonly IList<T> objects;

		public ArrayAdapter(Context context, int resource, IList<T> objects) : base(context, resource) => this.objects = objects;
		public ArrayAdapter(Context context, int resource, T[] objects) : base(context, resource) => this.objects = objects;

		public new T GetItem(int position) => objects[position];

		internal override int ItemCount => objects.Count;
		internal override object ItemAt(int position) => objects[position];
	}

	// Groups and their children; a child row shows only while its group is expanded.
	public abstract class BaseExpandableListAdapter : Java.Lang.Object
	{
		public BaseExpandableListAdapter()
		{
		}

		protected BaseExpandableListAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		internal event Action Changed;

		public abstract int GroupCount { get; }
		public abstract bool HasStableIds { get; }

		public abstract int GetChildrenCount(int groupPosition);
		public abstract Java.Lang.Object GetGroup(int groupPosition);
		public abstract Java.Lang.Object GetChild(int groupPosition, int childPosition);
		public abstract long GetGroupId(int groupPosition);
		public abstract long GetChildId(int groupPosition, int childPosition);
		public abstract View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent);
		public abstract View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent);
		public abstract bool IsChildSelectable(int groupPosition, int childPosition);

		public virtual void NotifyDataSetChanged() => Changed?.Invoke();
	}

	// Its children are the rows, one for every item, made from the looper after the adapter is set or
	// notified. The selection is told to ItemSelected from there too, once for each change.
	public abstract class AdapterView : ViewGroup
	{
		public const int InvalidPosition = -1;
		public const long InvalidRowId = long.MinValue;

		BaseAdapter adapter;
		bool layoutPosted;
		bool rowsStale;
		int selected = InvalidPosition;
		int selectionTold = InvalidPosition;

		protected AdapterView(Context context) : base(context)
		{
		}

		protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		protected AdapterView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public event EventHandler<ItemClickEventArgs> ItemClick;
		public event EventHandler<ItemSelectedEventArgs> ItemSelected;

		public virtual BaseAdapter Adapter
		{
			get => adapter;
			set
			{
				if (adapter != null)
					adapter.Changed -= DataChanged;
				adapter = value;
				if (adapter != null)
					adapter.Changed += DataChanged;
				selected = selectionTold = InvalidPosition;
				DataChanged();
			}
		}

		public int SelectedItemPosition => selected;
		public long SelectedItemId => selected >= 0 && selected < RowCount ? RowId(selected) : InvalidRowId;
		public Java.Lang.Object SelectedItem => selected >= 0 && selected < RowCount ? RowItem(selected) : null;

		// The selection moves there; ItemSelected is told on the looper's next turn.
		public virtual void SetSelection(int position)
		{
			selected = position;
			RequestRows();
		}

		// A tap on a row: ItemClick is told (true when someone handles it).
		public virtual bool PerformItemClick(View view, int position, long id)
		{
			if (ItemClick == null)
				return false;
			ItemClick(this, new ItemClickEventArgs(this, view, position, id));
			return true;
		}

		// A spinner always has an item selected while it has any.
		internal virtual bool SelectsFirst => false;

		internal virtual int RowCount => adapter?.Count ?? 0;
		internal virtual Java.Lang.Object RowItem(int position) => adapter.GetItem(position);
		internal virtual long RowId(int position) => adapter.GetItemId(position);
		internal virtual View MakeRow(int position) => adapter.GetView(position, null, this);

		internal void DataChanged()
		{
			rowsStale = true;
			RequestRows();
		}

		void RequestRows()
		{
			if (layoutPosted)
				return;
			layoutPosted = true;
			new Android.OS.Handler(Android.OS.Looper.MainLooper).Post(LayOut);
		}

		void LayOut()
		{
			layoutPosted = false;
			int count = RowCount;
			if (rowsStale)
			{
				rowsStale = false;
				RemoveAllViews();
				for (int position = 0; position < count; position++)
					AddView(MakeRow(position) ?? throw new Java.Lang.IllegalStateException($"{GetType().Name}: the adapter gave no view for position {position}"));
			}
			if (selected >= count)
				selected = count - 1;
			if (selected < 0 && SelectsFirst && count > 0)
				selected = 0;
			if (selected == selectionTold)
				return;
			selectionTold = selected;
			if (selected >= 0)
				ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, GetChildAt(selected), selected, RowId(selected)));
		}

		public class ItemClickEventArgs : EventArgs
		{
			public ItemClickEventArgs(AdapterView parent, View view, int position, long id)
			{
				Parent = parent;
				View = view;
				Position = position;
				Id = id;
			}

			public AdapterView Parent { get; }
			public View View { get; }
			public int Position { get; }
			public long Id { get; }
		}

		public class ItemSelectedEventArgs : EventArgs
		{
			public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id)
			{
				Parent = parent;
				View = view;
				Position = position;
				Id = id;
			}

			public AdapterView Parent { get; }
			public View View { get; }
			public int Position { get; }
			public long Id { get; }
		}
	}

	// In single-choice mode (an AlertDialog's single-choice list) a tap checks the row.
	public class ListView : AdapterView
	{
		public ListView(Context context) : base(context) { }
		public ListView(Context context, IAttributeSet attrs) : base(context, attrs) { }
		protected ListView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		internal bool SingleChoice { get; set; }
		public int CheckedItemPosition { get; internal set; } = InvalidPosition;
		public Android.Graphics.Drawables.Drawable Divider { get; set; }
		public int DividerHeight { get; set; }

		public override bool PerformItemClick(View view, int position, long id)
		{
			if (SingleChoice)
				CheckedItemPosition = position;
			return base.PerformItemClick(view, position, id) || SingleChoice;
		}
	}

	// Every item has a row (the stand-in shows the dropdown's rows too); the first item is selected as
	// soon as there is one, and ItemSelected is told, as Android does.
	public class Spinner : AdapterView
	{
		public Spinner(Context context) : base(context) { }
		public Spinner(Context context, IAttributeSet attrs) : base(context, attrs) { }
		protected Spinner(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		internal override bool SelectsFirst => true;

		internal override string DumpText() => $"selected={SelectedItemPosition}";
	}

	// Rows: each group, followed by its children while it is expanded (groups start collapsed). Positions
	// count the rows shown: PerformItemClick on a group row expands or collapses it; on a child row it
	// tells the child click handlers.
	public class ExpandableListView : ListView
	{
		readonly HashSet<int> expanded = new HashSet<int>();
		readonly List<(int Group, int Child)> rows = new List<(int Group, int Child)>();
		BaseExpandableListAdapter expandableAdapter;

		public ExpandableListView(Context context) : base(context) { }
		public ExpandableListView(Context context, IAttributeSet attrs) : base(context, attrs) { }
		protected ExpandableListView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public override BaseAdapter Adapter
		{
			// Gives null here, while Android's getAdapter on this view returns the list adapter
			// that wraps the expandable adapter.
			get => null;
			set => throw new Java.Lang.RuntimeException("For ExpandableListView, use setAdapter(ExpandableListAdapter) instead of setAdapter(ListAdapter)");
		}

		public void SetAdapter(BaseExpandableListAdapter adapter)
		{
			if (expandableAdapter != null)
				expandableAdapter.Changed -= DataChanged;
			expandableAdapter = adapter;
			if (adapter != null)
				adapter.Changed += DataChanged;
			expanded.Clear();
			DataChanged();
		}

		public BaseExpandableListAdapter ExpandableListAdapter => expandableAdapter;

		public event EventHandler<ChildClickEventArgs> ChildClick;

		public bool ExpandGroup(int groupPosition)
		{
			bool changed = expanded.Add(groupPosition);
			if (changed)
				DataChanged();
			return changed;
		}

		public override bool PerformItemClick(View view, int position, long id)
		{
			var (group, child) = Row(position);
			if (child >= 0)
			{
				ChildClick?.Invoke(this, new ChildClickEventArgs(group, id));
				return ChildClick != null;
			}
			if (!ExpandGroup(group))
			{
				expanded.Remove(group);
				DataChanged();
			}
			return true;
		}

		internal override int RowCount
		{
			get
			{
				rows.Clear();
				int groups = expandableAdapter?.GroupCount ?? 0;
				for (int group = 0; group < groups; group++)
				{
					rows.Add((group, -1));
					if (!expanded.Contains(group))
						continue;
					int children = expandableAdapter.GetChildrenCount(group);
					for (int child = 0; child < children; child++)
						rows.Add((group, child));
				}
				return rows.Count;
			}
		}

		internal override Java.Lang.Object RowItem(int position)
		{
			var (group, child) = Row(position);
			return child < 0 ? expandableAdapter.GetGroup(group) : expandableAdapter.GetChild(group, child);
		}

		internal override long RowId(int position)
		{
			var (group, child) = Row(position);
			return child < 0 ? expandableAdapter.GetGroupId(group) : expandableAdapter.GetChildId(group, child);
		}

		internal override View MakeRow(int position)
		{
			var (group, child) = Row(position);
			if (child < 0)
				return expandableAdapter.GetGroupView(group, expanded.Contains(group), null, this);
			return expandableAdapter.GetChildView(group, child, child == expandableAdapter.GetChildrenCount(group) - 1, null, this);
		}

		(int Group, int Child) Row(int position) => position >= 0 && position < rows.Count ? rows[position] : throw new Java.Lang.IndexOutOfBoundsException($"Invalid position {position}, the list shows {rows.Count} rows");

		public interface IOnChildClickListener : IJavaObject
		{
			bool OnChildClick(ExpandableListView parent, View clickedView, int groupPosition, int childPosition, long id);
		}

		public class ChildClickEventArgs : EventArgs
		{
			public ChildClickEventArgs(int groupPosition, long id)
			{
				GroupPosition = groupPosition;
				Id = id;
			}

			public int GroupPosition { get; }
			public long Id { get; }
		}
	}
	// Its cells are laid out as any group's children.
	public class GridLayout : ViewGroup
	{
		public GridLayout(Context context) : base(context) { }
		public GridLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
		protected GridLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
	}

	// A menu over an anchor view: Show makes it the host's current popup menu; a tap on an item goes to the
	// click listener.
	public class PopupMenu : Java.Lang.Object
	{
		readonly Context context;
		IOnMenuItemClickListener listener;

		public PopupMenu(Context context, View anchor)
		{
			this.context = context;
			Menu = new MenuBuilder(context, item => listener?.OnMenuItemClick(item) ?? false);
		}

		public IMenu Menu { get; }

		public void Inflate(int menuRes) => new MenuInflater(context).Inflate(menuRes, Menu);

		public void SetOnMenuItemClickListener(IOnMenuItemClickListener listener) => this.listener = listener;

		public void Show() => AndroidHost.CurrentPopupMenu = this;

		public interface IOnMenuItemClickListener : IJavaObject
		{
			bool OnMenuItemClick(IMenuItem item);
		}
	}
}
