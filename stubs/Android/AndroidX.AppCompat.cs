// Stand-in for AndroidX AppCompat: the activity base class (over FragmentActivity) with its support action
// bar, AppCompatDelegate's vector switch, AlertDialog with its Builder (items, or a single-choice list), the
// Toolbar widget, the SearchView (its text field search_src_text; typing tells the query listener's
// OnQueryTextChange, SetQuery with submit its OnQueryTextSubmit), AppCompatResources and the dialog
// fragment base.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;

namespace AndroidX.AppCompat.App
{
	/// <summary>
	/// This stub has no OnCreateDialog override, so its dialog comes from the DialogFragment base;
	/// AndroidX's AppCompatDialogFragment returns an AppCompatDialog there.
	/// </summary>
	public class AppCompatDialogFragment : AndroidX.Fragment.App.DialogFragment
	{
		public AppCompatDialogFragment()
		{
		}

		protected AppCompatDialogFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}
	}

	public class AppCompatActivity : AndroidX.Fragment.App.FragmentActivity
	{
		public AppCompatActivity()
		{
		}

		protected AppCompatActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		ActionBar supportActionBar;
		bool supportActionBarMade;

		// The window's action bar, when the activity's theme has one; it shows the activity's title.
		public ActionBar SupportActionBar
		{
			get
			{
				if (!supportActionBarMade)
				{
					supportActionBarMade = true;
					if (HostResources.ThemeHasActionBar(GetType()))
						supportActionBar = new ActionBar(new Toolbar(this) { Title = Title });
				}
				return supportActionBar;
			}
		}

		internal override void OnTitleChanged(string value)
		{
			if (SupportActionBar != null)
				SupportActionBar.Title = value;
		}
	}

	// The action bar a Toolbar stands for: its title is the toolbar's.
	public abstract class AppCompatDelegate : Java.Lang.Object
	{
		// Vector drawables from resources on old platforms (a value only: every drawable loads here).
		public static bool CompatVectorFromResourcesEnabled { get; set; }
	}

	public class ActionBar : Java.Lang.Object
	{
		readonly Toolbar toolbar;

		internal ActionBar(Toolbar toolbar) => this.toolbar = toolbar;

		public string Title
		{
			get => toolbar.Title;
			set => toolbar.Title = value;
		}

		public string Subtitle
		{
			get => toolbar.Subtitle;
			set => toolbar.Subtitle = value;
		}

		public bool IsShowing => toolbar.Visibility == ViewStates.Visible;

		public void SetTitle(int resId) => Title = toolbar.Context.GetString(resId);
		public void Show() => toolbar.Visibility = ViewStates.Visible;
		public void Hide() => toolbar.Visibility = ViewStates.Gone;
	}

	// Shown, its content holds the message, the custom view, the items and the button bar (neutral, a
	// spacer, negative, positive, as Android lays them out; a button without text is gone). Clicking a
	// button or an item calls its listener with DialogButtonType or the item's index, then dismisses (a row of a
	// single-choice list is checked instead, and the dialog stays).
	public class AlertDialog : Dialog
	{
		readonly Dictionary<int, Choice> buttons = new Dictionary<int, Choice>();
		readonly Dictionary<int, Button> buttonViews = new Dictionary<int, Button>();
		string message;
		TextView messageView;
		View view;
		string[] items;
		Choice itemChoice;
		int? checkedItem;

		protected internal AlertDialog(Context context) : base(context)
		{
		}

		// The single-choice list once the dialog is made (null before, or without one).
		public ListView ListView { get; private set; }

		public void SetMessage(string message)
		{
			this.message = message;
			if (messageView != null)
				messageView.Text = message;
		}

		public void SetView(View view) => this.view = view;

		public void SetButton(int whichButton, string text, EventHandler<DialogClickEventArgs> handler) => buttons[whichButton] = new Choice(text, null, handler);
		public void SetButton(int whichButton, string text, IDialogInterfaceOnClickListener listener) => buttons[whichButton] = new Choice(text, listener, null);

		internal void SetItems(string[] items, Choice choice)
		{
			this.items = items;
			itemChoice = choice;
		}

		// checkedItem -1 checks none; null makes plain items.
		internal void SetSingleChoiceItems(string[] items, int? checkedItem, Choice choice)
		{
			SetItems(items, choice);
			this.checkedItem = checkedItem;
		}

		// The button's view once shown (null before, as on Android).
		public Button GetButton(int whichButton) => buttonViews.TryGetValue(whichButton, out var button) ? button : null;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			var panel = new LinearLayout(Context) { Orientation = Orientation.Vertical };
			if (message != null)
			{
				messageView = new TextView(Context) { Id = Android.Resource.Id.Message };
				messageView.Text = message;
				panel.AddView(messageView);
			}
			if (view != null)
			{
				(view.Parent as ViewGroup)?.RemoveView(view);
				panel.AddView(view);
			}
			if (items != null && checkedItem != null)
			{
				// A tap checks the row and calls the listener; the dialog stays open.
				ListView = new ListView(Context) { SingleChoice = true, CheckedItemPosition = checkedItem.Value };
				ListView.Adapter = new ChoiceAdapter(Context, items);
				ListView.ItemClick += (s, e) =>
				{
					itemChoice?.Listener?.OnClick(this, e.Position);
					itemChoice?.Handler?.Invoke(this, new DialogClickEventArgs(e.Position));
				};
				panel.AddView(ListView);
			}
			else if (items != null)
			{
				// Plain items become a column of clickable rows here, so ListView stays null for
				// them; AndroidX AlertDialog shows plain items in its ListView as well.
				var list = new LinearLayout(Context) { Orientation = Orientation.Vertical };
				for (int n = 0; n < items.Length; n++)
				{
					var row = new TextView(Context);
					row.Text = items[n];
					row.SetOnClickListener(new Click(this, n, itemChoice));
					list.AddView(row);
				}
				panel.AddView(list);
			}
			var bar = new LinearLayout(Context) { Orientation = Orientation.Horizontal };
			bar.AddView(MakeButton((int)DialogButtonType.Neutral, Android.Resource.Id.Button3));
			bar.AddView(new View(Context) { Visibility = ViewStates.Invisible });
			bar.AddView(MakeButton((int)DialogButtonType.Negative, Android.Resource.Id.Button2));
			bar.AddView(MakeButton((int)DialogButtonType.Positive, Android.Resource.Id.Button1));
			if (buttons.Count == 0)
				bar.Visibility = ViewStates.Gone;
			panel.AddView(bar);
			SetContentView(panel);
		}

		Button MakeButton(int which, int id)
		{
			var button = new Button(Context) { Id = id };
			if (buttons.TryGetValue(which, out var choice) && !string.IsNullOrEmpty(choice.Text))
			{
				button.Text = choice.Text;
				button.SetOnClickListener(new Click(this, which, choice));
			}
			else
				button.Visibility = ViewStates.Gone;
			buttonViews[which] = button;
			return button;
		}

		internal sealed class Choice
		{
			internal Choice(string text, IDialogInterfaceOnClickListener listener, EventHandler<DialogClickEventArgs> handler)
			{
				Text = text;
				Listener = listener;
				Handler = handler;
			}

			internal string Text { get; }
			internal IDialogInterfaceOnClickListener Listener { get; }
			internal EventHandler<DialogClickEventArgs> Handler { get; }
		}

		// A single-choice list's rows: the items' texts.
		sealed class ChoiceAdapter : BaseAdapter
		{
			readonly Context context;
			readonly string[] items;

			internal ChoiceAdapter(Context context, string[] items)
			{
				this.context = context;
				this.items = items;
			}

			public override int Count => items.Length;
			public override Java.Lang.Object GetItem(int position) => new Java.Lang.String(items[position]);
			public override long GetItemId(int position) => position;

			public override View GetView(int position, View convertView, ViewGroup parent)
			{
				var row = new TextView(context);
				row.Text = items[position];
				return row;
			}
		}

		sealed class Click : Java.Lang.Object, View.IOnClickListener
		{
			readonly AlertDialog dialog;
			readonly int which;
			readonly Choice choice;

			internal Click(AlertDialog dialog, int which, Choice choice)
			{
				this.dialog = dialog;
				this.which = which;
				this.choice = choice;
			}

			public void OnClick(View v)
			{
				choice?.Listener?.OnClick(dialog, which);
				choice?.Handler?.Invoke(dialog, new DialogClickEventArgs(which));
				dialog.Dismiss();
			}
		}

		public class Builder : Java.Lang.Object
		{
			readonly Dictionary<int, Choice> buttons = new Dictionary<int, Choice>();
			string title;
			string message;
			View view;
			string[] items;
			Choice itemChoice;
			int? checkedItem;
			bool cancelable = true;

			public Builder(Context context) => Context = context ?? throw new ArgumentNullException(nameof(context));

			public Context Context { get; }

			public Builder SetTitle(string title)
			{
				this.title = title;
				return this;
			}

			public Builder SetTitle(int titleId) => SetTitle(Context.GetString(titleId));

			public Builder SetMessage(string message)
			{
				this.message = message;
				return this;
			}

			public Builder SetMessage(int messageId) => SetMessage(Context.GetString(messageId));

			public Builder SetPositiveButton(string text, IDialogInterfaceOnClickListener listener) => Button(DialogButtonType.Positive, new Choice(text, listener, null));
			public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(DialogButtonType.Positive, new Choice(text, null, handler));
			public Builder SetPositiveButton(int textId, IDialogInterfaceOnClickListener listener) => SetPositiveButton(Context.GetString(textId), listener);
			public Builder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetPositiveButton(Context.GetString(textId), handler);
			public Builder SetNegativeButton(string text, IDialogInterfaceOnClickListener listener) => Button(DialogButtonType.Negative, new Choice(text, listener, null));
			public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(DialogButtonType.Negative, new Choice(text, null, handler));
			public Builder SetNegativeButton(int textId, IDialogInterfaceOnClickListener listener) => SetNegativeButton(Context.GetString(textId), listener);
			public Builder SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetNegativeButton(Context.GetString(textId), handler);

			public Builder SetCancelable(bool cancelable)
			{
				this.cancelable = cancelable;
				return this;
			}

			public Builder SetView(View view)
			{
				this.view = view;
				return this;
			}

			public Builder SetItems(string[] items, IDialogInterfaceOnClickListener listener) => Items(items, new Choice(null, listener, null));
			public Builder SetItems(string[] items, EventHandler<DialogClickEventArgs> handler) => Items(items, new Choice(null, null, handler));

			public Builder SetSingleChoiceItems(string[] items, int checkedItem, EventHandler<DialogClickEventArgs> handler)
			{
				Items(items, new Choice(null, null, handler));
				this.checkedItem = checkedItem;
				return this;
			}

			protected virtual AlertDialog NewDialog() => new AlertDialog(Context);

			public AlertDialog Create()
			{
				var dialog = NewDialog();
				if (title != null)
					dialog.SetTitle(title);
				dialog.SetMessage(message);
				dialog.SetView(view);
				foreach (var button in buttons)
					dialog.buttons[button.Key] = button.Value;
				if (items != null)
					dialog.SetSingleChoiceItems(items, checkedItem, itemChoice);
				dialog.SetCancelable(cancelable);
				return dialog;
			}

			public AlertDialog Show()
			{
				var dialog = Create();
				dialog.Show();
				return dialog;
			}

			Builder Button(DialogButtonType which, Choice choice)
			{
				buttons[(int)which] = choice;
				return this;
			}

			Builder Items(string[] items, Choice choice)
			{
				this.items = items;
				itemChoice = choice;
				checkedItem = null;
				return this;
			}
		}
	}
}

namespace AndroidX.AppCompat.Widget
{
	public class Toolbar : Android.Views.ViewGroup
	{
		public Toolbar(Context context) : base(context) { }
		public Toolbar(Context context, IAttributeSet attrs) : base(context, attrs) => Title = HostResources.Text(attrs?.GetAttributeValue(HostResources.AppNs, "title"));
		/// <summary>
		/// This stub ignores defStyleAttr and reads only the title from the attributes; AndroidX
		/// Toolbar applies the style that attribute names.
		/// </summary>
		public Toolbar(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs) { }
		protected Toolbar(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public string Title { get; set; }
		public string Subtitle { get; set; }

		internal override string DumpText() => Title == null ? null : "\"" + Title + "\"";
	}
}

namespace AndroidX.AppCompat.Widget
{
	public class SearchView : LinearLayout
	{
		readonly EditText text;
		IOnQueryTextListener queryTextListener;

		public SearchView(Context context) : this(context, null) { }
		public SearchView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			text = new EditText(context) { Id = HostResources.IdFor("@id/search_src_text") };
			text.TextChanged += (sender, e) => queryTextListener?.OnQueryTextChange(text.Text);
			AddView(text);
		}

		public string Query => text.Text;

		public void SetOnQueryTextListener(IOnQueryTextListener listener) => queryTextListener = listener;

		public void SetQuery(string query, bool submit)
		{
			text.Text = query;
			// This stub submits even a null, empty or blank query; AndroidX SearchView skips the
			// submit for an empty query and calls OnQueryTextSubmit only when the trimmed text is
			// not empty.
			if (submit)
				queryTextListener?.OnQueryTextSubmit(query);
		}

		public interface IOnQueryTextListener : IJavaObject
		{
			bool OnQueryTextChange(string newText);
			bool OnQueryTextSubmit(string query);
		}
	}
}

namespace AndroidX.AppCompat.Content.Res
{
	public static class AppCompatResources
	{
		public static Android.Graphics.Drawables.Drawable GetDrawable(Context context, int resId) => context.Resources.GetDrawable(resId);
	}
}
