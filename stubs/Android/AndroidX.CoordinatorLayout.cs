// Stand-in for AndroidX CoordinatorLayout: a layout whose children's layout params carry a behavior,
// which is only kept (nothing scrolls here).
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace AndroidX.CoordinatorLayout.Widget
{
	public class CoordinatorLayout : ViewGroup
	{
		public CoordinatorLayout(Context context) : base(context) { }
		public CoordinatorLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
		protected CoordinatorLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public new class LayoutParams : ViewGroup.MarginLayoutParams
		{
			public LayoutParams(int width, int height) : base(width, height) { }

			public Behavior Behavior { get; set; }
		}

		public abstract class Behavior : Java.Lang.Object
		{
			protected Behavior() { }
		}
	}
}
