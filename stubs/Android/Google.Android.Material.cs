// Stand-in for Google Material: NavigationView with its menu (app:menu) and header (app:headerLayout).
// A menu item performed through Menu.PerformIdentifierAction goes to the item-selected listener and event.
// TabLayout: tabs added, from <TabItem> children, or from the titles of a ViewPager it is set up with; selecting
// a tab (Tab.Select, SelectTab) tells the listeners and handlers and moves the pager, and a page the
// pager moves to selects its tab. The dump shows the tabs' texts, the selected one in brackets.
// AppBarLayout: a vertical layout whose scrolling behavior is only kept.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Google.Android.Material.Navigation
{
	public class NavigationView : FrameLayout
	{
		readonly LinearLayout headers;
		IOnNavigationItemSelectedListener listener;

		public NavigationView(Context context) : this(context, null)
		{
		}

		public NavigationView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			Menu = new MenuBuilder(context, ItemSelected);
			headers = new LinearLayout(context) { Orientation = Orientation.Vertical };
			AddView(headers);
			if (attrs == null)
				return;
			string menu = attrs.GetAttributeValue(HostResources.AppNs, "menu");
			if (menu != null)
				InflateMenu(HostResources.Reference(menu));
			string header = attrs.GetAttributeValue(HostResources.AppNs, "headerLayout");
			if (header != null)
				InflateHeaderView(HostResources.Reference(header));
		}

		public NavigationView(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs)
		{
		}

		protected NavigationView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public IMenu Menu { get; }

		public event EventHandler<NavigationItemSelectedEventArgs> NavigationItemSelected;

		public void SetNavigationItemSelectedListener(IOnNavigationItemSelectedListener listener) => this.listener = listener;
		public void InflateMenu(int resId) => new MenuInflater(Context).Inflate(resId, Menu);
		public View InflateHeaderView(int res) => LayoutInflater.From(Context).Inflate(res, headers, false) is View view ? AddHeader(view) : null;
		public View GetHeaderView(int index) => headers.GetChildAt(index);

		View AddHeader(View view)
		{
			headers.AddView(view);
			return view;
		}

		// An item the listener or event handled becomes the checked one.
		bool ItemSelected(IMenuItem item)
		{
			bool handled = listener?.OnNavigationItemSelected(item) ?? false;
			if (NavigationItemSelected != null)
			{
				var args = new NavigationItemSelectedEventArgs(true, item);
				NavigationItemSelected(this, args);
				handled |= args.Handled;
			}
			if (handled && item.IsCheckable)
				((MenuItemImpl)item).SetExclusiveChecked();
			return handled;
		}

		public class NavigationItemSelectedEventArgs : EventArgs
		{
			public NavigationItemSelectedEventArgs(bool handled, IMenuItem menuItem)
			{
				Handled = handled;
				MenuItem = menuItem;
			}

			public bool Handled { get; set; }
			public IMenuItem MenuItem { get; }
		}

		public interface IOnNavigationItemSelectedListener : IJavaObject
		{
			bool OnNavigationItemSelected(IMenuItem menuItem);
		}
	}
}

namespace Google.Android.Material.Tabs
{
	public class TabLayout : FrameLayout
	{
		readonly List<Tab> tabs = new List<Tab>();
		readonly List<IOnTabSelectedListener> listeners = new List<IOnTabSelectedListener>();
		Tab selected;
		AndroidX.ViewPager.Widget.ViewPager pager;

		public TabLayout(Context context) : base(context) { }
		public TabLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
		protected TabLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public int SelectedTabPosition => selected?.Position ?? -1;

		public event EventHandler<TabSelectedEventArgs> TabSelected;

		public Tab NewTab() => new Tab(this);

		// The first tab added is selected.
		public void AddTab(Tab tab)
		{
			tabs.Add(tab);
			if (selected == null)
				SelectTab(tab);
		}

		public Tab GetTabAt(int index) => index >= 0 && index < tabs.Count ? tabs[index] : null;

		public void AddOnTabSelectedListener(IOnTabSelectedListener listener) => listeners.Add(listener);
		public void RemoveOnTabSelectedListener(IOnTabSelectedListener listener) => listeners.Remove(listener);

		public void SelectTab(Tab tab)
		{
			if (tab != null && tab == selected)
			{
				foreach (var listener in listeners.ToList())
					listener.OnTabReselected(tab);
				return;
			}
			var old = selected;
			if (old != null)
			{
				foreach (var listener in listeners.ToList())
					listener.OnTabUnselected(old);
			}
			selected = tab;
			if (tab == null)
				return;
			if (pager != null && pager.Adapter != null && tab.Position < pager.Adapter.Count)
				pager.CurrentItem = tab.Position;
			foreach (var listener in listeners.ToList())
				listener.OnTabSelected(tab);
			TabSelected?.Invoke(this, new TabSelectedEventArgs(tab));
		}

		public void SetupWithViewPager(AndroidX.ViewPager.Widget.ViewPager viewPager)
		{
			if (pager != null)
				pager.Tabs = null;
			pager = viewPager;
			if (pager != null)
				pager.Tabs = this;
			PopulateFromPager();
		}

		// A <TabItem> of the layout becomes a tab.
		public override void AddView(View child, int index)
		{
			if (child is TabItem item)
				AddTab(NewTab().SetText(item.Text));
			else
				base.AddView(child, index);
		}

		// One tab for each page, titled by the adapter; the pager's page is selected.
		internal void PopulateFromPager()
		{
			tabs.Clear();
			selected = null;
			var adapter = pager?.Adapter;
			if (adapter == null)
				return;
			for (int position = 0; position < adapter.Count; position++)
				tabs.Add(NewTab().SetText(adapter.GetPageTitleFormatted(position)?.ToString()));
			if (tabs.Count > 0)
				SelectTab(tabs[Math.Min(pager.CurrentItem, tabs.Count - 1)]);
		}

		internal void PageSelected(int position)
		{
			if (position >= 0 && position < tabs.Count && tabs[position] != selected)
				SelectTab(tabs[position]);
		}

		internal override string DumpText() => tabs.Count == 0 ? null : string.Join(" ", tabs.Select(t => t == selected ? "[\"" + t.Text + "\"]" : "\"" + t.Text + "\""));

		public class Tab : Java.Lang.Object
		{
			readonly TabLayout parent;

			internal Tab(TabLayout parent) => this.parent = parent;

			public string Text { get; private set; }
			public int Position => parent.tabs.IndexOf(this);

			public Tab SetText(string text)
			{
				Text = text;
				return this;
			}

			public void Select() => parent.SelectTab(this);
		}

		public interface IOnTabSelectedListener : IJavaObject
		{
			void OnTabReselected(Tab tab);
			void OnTabSelected(Tab tab);
			void OnTabUnselected(Tab tab);
		}

		public class TabSelectedEventArgs : EventArgs
		{
			public TabSelectedEventArgs(Tab tab) => Tab = tab;

			public Tab Tab { get; }
		}

		public class TabUnselectedEventArgs : EventArgs
		{
			public TabUnselectedEventArgs(Tab tab) => Tab = tab;

			public Tab Tab { get; }
		}
	}

	// A tab written in a layout (android:text); the TabLayout it is in turns it into a tab.
	public class TabItem : View
	{
		public TabItem(Context context) : base(context) { }
		public TabItem(Context context, IAttributeSet attrs) : base(context, attrs) => Text = HostResources.Text(attrs?.GetAttributeValue(HostResources.AndroidNs, "text"));

		internal string Text { get; }
	}
}

namespace Google.Android.Material.FloatingActionButton
{
	// The round action button; its visibility can also be set through SetVisibility.
	public class FloatingActionButton : ImageButton
	{
		public FloatingActionButton(Context context) : base(context) { }
		public FloatingActionButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
		protected FloatingActionButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public void SetVisibility(ViewStates visibility) => Visibility = visibility;
	}
}

namespace Google.Android.Material.AppBar
{
	// The app bar: a vertical layout; the scrolling behavior of the content under it is only kept.
	public class AppBarLayout : global::Android.Widget.LinearLayout
	{
		public AppBarLayout(Context context) : base(context) { }
		public AppBarLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
		protected AppBarLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public class ScrollingViewBehavior : AndroidX.CoordinatorLayout.Widget.CoordinatorLayout.Behavior
		{
		}
	}
}
