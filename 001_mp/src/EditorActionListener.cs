/*
 * Runs the given action when a text field reports the Done editor action; it always returns false,
 * so the event is not consumed and the platform's own handling still happens.
 */
using System;
using Android.Views;
using Android.Runtime;
using Android.Widget;

class EditorActionListener : Java.Lang.Object, TextView.IOnEditorActionListener
{
    Action _onEnterPressed;
    public EditorActionListener(Action onEnterPressed)
    {
        _onEnterPressed = onEnterPressed;
    }
    public bool OnEditorAction(TextView v, [GeneratedEnum] global::Android.Views.InputMethods.ImeAction actionId, KeyEvent e)
    {
        if (actionId == global::Android.Views.InputMethods.ImeAction.Done)
        {
            _onEnterPressed?.Invoke();
        }
        return false;
    }
}
