// Stand-in for AndroidX ViewPager: the pager and its PagerAdapter. Setting an adapter, or notifying it,
// makes the pages from the looper's next turn (as Android populates on layout): every page the adapter
// has is instantiated (InstantiateItem for each missing position, then FinishUpdate), a page whose
// GetItemPosition answers PositionNone, or that is past the count, is destroyed. Setting the adapter to null destroys the pages at once. The page-change listeners are told
// when CurrentItem changes; a TabLayout set up with the pager makes its tabs from the page titles when the
// adapter is set or notified.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace AndroidX.ViewPager.Widget
{
	public class ViewPager : ViewGroup
	{
		readonly List<IOnPageChangeListener> listeners = new List<IOnPageChangeListener>();
		readonly List<(int Position, Java.Lang.Object Page)> pages = new List<(int Position, Java.Lang.Object Page)>();
		PagerAdapter adapter;
		int currentItem;
		bool populatePosted;

		public ViewPager(Context context) : base(context) { }
		public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs) { }
		protected ViewPager(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		// A TabLayout set up with this pager (Google.Android.Material.cs).
		internal Google.Android.Material.Tabs.TabLayout Tabs { get; set; }

		public PagerAdapter Adapter
		{
			get => adapter;
			set
			{
				if (adapter != null)
				{
					adapter.Observers.Remove(this);
					foreach (var (position, page) in pages)
						adapter.DestroyItem(this, position, page);
					adapter.FinishUpdate(this);
					pages.Clear();
					RemoveAllViews();
				}
				adapter = value;
				currentItem = 0;
				if (adapter != null)
				{
					adapter.Observers.Add(this);
					RequestPopulate();
				}
				Tabs?.PopulateFromPager();
			}
		}

		// A change tells the listeners the page selected.
		public int CurrentItem
		{
			get => currentItem;
			set
			{
				if (value == currentItem)
					return;
				currentItem = value;
				foreach (var listener in listeners.ToList())
					listener.OnPageSelected(value);
				Tabs?.PageSelected(value);
			}
		}

		public void AddOnPageChangeListener(IOnPageChangeListener listener) => listeners.Add(listener);

		internal void DataSetChanged()
		{
			RequestPopulate();
			Tabs?.PopulateFromPager();
		}

		void RequestPopulate()
		{
			if (populatePosted)
				return;
			populatePosted = true;
			new Handler(Looper.MainLooper).Post(Populate);
		}

		void Populate()
		{
			populatePosted = false;
			if (adapter == null)
				return;
			int count = adapter.Count;
			for (int n = pages.Count - 1; n >= 0; n--)
			{
				var (position, page) = pages[n];
				int now = adapter.GetItemPosition(page);
				if (now == PagerAdapter.PositionNone || (now == PagerAdapter.PositionUnchanged ? position : now) >= count)
				{
					pages.RemoveAt(n);
					adapter.DestroyItem(this, position, page);
				}
				else if (now != PagerAdapter.PositionUnchanged)
					pages[n] = (now, page);
			}
			for (int position = 0; position < count; position++)
			{
				if (!pages.Any(p => p.Position == position))
					pages.Add((position, adapter.InstantiateItem(this, position)));
			}
			pages.Sort((a, b) => a.Position.CompareTo(b.Position));
			if (count > 0 && currentItem >= count)
				CurrentItem = count - 1;
			adapter.FinishUpdate(this);
		}

		public interface IOnPageChangeListener : IJavaObject
		{
			void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels);
			void OnPageScrollStateChanged(int state);
			void OnPageSelected(int position);
		}
	}

	public abstract class PagerAdapter : Java.Lang.Object
	{
		public const int PositionUnchanged = -1;
		public const int PositionNone = -2;

		protected PagerAdapter()
		{
		}

		protected PagerAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		internal List<ViewPager> Observers { get; } = new List<ViewPager>();

		public abstract int Count { get; }

		public abstract bool IsViewFromObject(View view, Java.Lang.Object @object);

		public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position) => throw new Java.Lang.UnsupportedOperationException("Required method instantiateItem was not overridden");

		public virtual void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object) => throw new Java.Lang.UnsupportedOperationException("Required method destroyItem was not overridden");

		public virtual void FinishUpdate(ViewGroup container)
		{
		}

		// PositionUnchanged keeps the page where it is; PositionNone destroys it (and makes it again).
		public virtual int GetItemPosition(Java.Lang.Object @object) => PositionUnchanged;

		public virtual Java.Lang.ICharSequence GetPageTitleFormatted(int position) => null;

		public virtual void NotifyDataSetChanged()
		{
			foreach (var pager in Observers.ToList())
				pager.DataSetChanged();
		}
	}
}
