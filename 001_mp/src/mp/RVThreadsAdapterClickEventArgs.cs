/*
 * Carries the tapped row's view and its adapter position to the threads adapter's ItemClick and
 * ItemLongClick handlers.
 */
using System;

using Android.Content;
using Android.Views;
using Android.Widget;

namespace mp
{
	public class RVThreadsAdapterClickEventArgs : EventArgs
	{
		private View _view;
		private int _position;

		public View View { get { return _view; } set { _view = value; } }
		public int Position { get { return _position; } set { _position = value; } }
	}
}
