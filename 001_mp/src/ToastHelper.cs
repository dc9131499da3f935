using Android.Content;
using Android.Widget;
using mp;

class ToastHelper 
{
    public static void ShowToast ( Context context, string  message )
    {
        // Skips showing the toast when the context is not valid.
        if ( !context.IsSafe () ) return;

        if ( string.IsNullOrEmpty ( message ) ) 
        {
            message = StringLookup.GetString(12724);
        }

        // A long toast, the nearest to the 3000 ms meant.
        Toast.MakeText(context, message, ToastLength.Long).Show();
    }
}
