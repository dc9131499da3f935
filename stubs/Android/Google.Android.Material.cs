// Stand-in for Google Material: NavigationView with its menu (app:menu) and header (app:headerLayout).
// A menu item performed through Menu.PerformIdentifierAction goes to the item-selected listener and event.
using System;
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
			Menu = new MenuBuilder(context, Selected);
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
		public int HeaderCount => headers.ChildCount;

		public event EventHandler<NavigationItemSelectedEventArgs> NavigationItemSelected;

		public void SetNavigationItemSelectedListener(IOnNavigationItemSelectedListener listener) => this.listener = listener;
		public void InflateMenu(int resId) => new MenuInflater(Context).Inflate(resId, Menu);
		public View InflateHeaderView(int res) => LayoutInflater.From(Context).Inflate(res, headers, false) is View view ? AddHeader(view) : null;
		public View GetHeaderView(int index) => headers.GetChildAt(index);

		public void SetCheckedItem(int id) => Menu.FindItem(id)?.SetChecked(true);

		View AddHeader(View view)
		{
			headers.AddView(view);
			return view;
		}

		// An item the listener or event handled becomes the checked one.
		bool Selected(IMenuItem item)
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
