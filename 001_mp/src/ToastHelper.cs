using Android.Content;
using Android.Widget;

class ToastHelper 
{
    public static void ShowToast ( Context context, string  message )
    {
        // Skips showing the toast when the context is not valid.
        if ( !ConnectivityChecker.IsContextValid ( context ) ) return;

        if ( string.IsNullOrEmpty ( message ) ) 
        {
            message = StringLookup.GetString(12724);
        }

        // Passes a raw value of 3000 as the ToastLength.
        Toast.MakeText(context, message, (ToastLength) 3000).Show();
    }
}
