// Stand-in for AndroidX DrawerLayout: the children with a layout_gravity of start/left or end/right are
// drawers; opening and closing one records it.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace AndroidX.DrawerLayout.Widget
{
	public class DrawerLayout : ViewGroup
	{
		public const int LockModeUnlocked = 0;
		public const int LockModeLockedClosed = 1;

		readonly HashSet<View> open = new HashSet<View>();
		readonly Dictionary<int, int> lockModes = new Dictionary<int, int>();

		public DrawerLayout(Context context) : base(context) { }
		public DrawerLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
		/// <summary>
		/// defStyleAttr is dropped here, while DrawerLayout passes it on to its base constructor.
		/// </summary>
		public DrawerLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
		protected DrawerLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public void OpenDrawer(int gravity) => OpenDrawer(Drawer(gravity));
		public void CloseDrawer(int gravity) => CloseDrawer(Drawer(gravity));
		public bool IsDrawerOpen(int gravity) => FindDrawer(gravity) is View drawer && open.Contains(drawer);
		public bool IsDrawerOpen(View drawer) => open.Contains(drawer);

		/// <summary>
		/// Any view, drawer or not, is only recorded as open here, with no animation, while
		/// DrawerLayout animates it and throws IllegalArgumentException for a view that is not a
		/// sliding drawer.
		/// </summary>
		public void OpenDrawer(View drawerView) => open.Add(drawerView);

		public void CloseDrawer(View drawerView) => open.Remove(drawerView);

		public void CloseDrawers()
		{
			foreach (var drawer in open.ToList())
				CloseDrawer(drawer);
		}

		// Lock modes only stop the user's swipes, so they are recorded and nothing else.
		public void SetDrawerLockMode(int lockMode)
		{
			// Locking closed leaves an already open drawer open here, while DrawerLayout closes
			// it.
			lockModes[GravityCompatStart] = lockMode;
			lockModes[GravityCompatEnd] = lockMode;
		}

		public void SetDrawerLockMode(int lockMode, int edgeGravity) => lockModes[Side(edgeGravity)] = lockMode;
		public int GetDrawerLockMode(int edgeGravity) => lockModes.TryGetValue(Side(edgeGravity), out var mode) ? mode : LockModeUnlocked;

		const int GravityCompatStart = Core.View.GravityCompat.Start;
		const int GravityCompatEnd = Core.View.GravityCompat.End;

		// Left and start are the same side (left to right), as are right and end.
		static int Side(int gravity) => (gravity & 0x7) == 3 ? GravityCompatStart : (gravity & 0x7) == 5 ? GravityCompatEnd : gravity;

		View FindDrawer(int gravity)
		{
			int side = Side(gravity);
			for (int n = 0; n < ChildCount; n++)
			{
				var child = GetChildAt(n);
				string value = child.Attributes?.GetAttributeValue(HostResources.AndroidNs, "layout_gravity");
				if (value == null)
					continue;
				bool start = value.Contains("start") || value.Contains("left");
				bool end = value.Contains("end") || value.Contains("right");
				if ((start && side == GravityCompatStart) || (end && side == GravityCompatEnd))
					return child;
			}
			return null;
		}

		View Drawer(int gravity) => FindDrawer(gravity) ?? throw new Java.Lang.IllegalArgumentException($"No drawer view found with gravity {(Side(gravity) == GravityCompatEnd ? "RIGHT" : "LEFT")}");

		internal string DrawerState(View child)
		{
			if (open.Contains(child))
				return "drawer open";
			return child.Attributes?.GetAttributeValue(HostResources.AndroidNs, "layout_gravity") != null ? "drawer closed" : null;
		}
	}
}
