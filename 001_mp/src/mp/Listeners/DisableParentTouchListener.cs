/*
 * Keeps the parent from intercepting a touch gesture on this view from finger down until finger
 * up.
 */
using System;
using Android.Views;

namespace mp.Listeners
{
    public class DisableParentTouchListener : Java.Lang.Object, View.IOnTouchListener
    {
        public bool OnTouch(Android.Views.View v, Android.Views.MotionEvent evnt)
        {
            switch (evnt.Action)
            {
                case MotionEventActions.Down:
                    v.Parent.RequestDisallowInterceptTouchEvent(true);
                    break;
                case MotionEventActions.Up:
                    v.Parent.RequestDisallowInterceptTouchEvent(false);
                    break;
            }

            // Every event, whatever its action, is still passed to the view and reported as
            // handled.
            v.OnTouchEvent(evnt);
            return true;
        }
    }
}
