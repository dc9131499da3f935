// Stand-in for AndroidX ViewPager: the page-change listeners, told when CurrentItem changes.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace AndroidX.ViewPager.Widget
{
	public class ViewPager : ViewGroup
	{
		readonly List<IOnPageChangeListener> listeners = new List<IOnPageChangeListener>();
		int currentItem;

		public ViewPager(Context context) : base(context) { }
		public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs) { }
		protected ViewPager(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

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
			}
		}

		public void AddOnPageChangeListener(IOnPageChangeListener listener) => listeners.Add(listener);

		public interface IOnPageChangeListener : IJavaObject
		{
			void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels);
			void OnPageScrollStateChanged(int state);
			void OnPageSelected(int position);
		}
	}
}
