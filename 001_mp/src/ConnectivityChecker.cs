using Android.Content;
using Android.Net;
using mp;

/// <summary>
/// Whether network work for a screen can go ahead.
/// </summary>
class ConnectivityChecker
{
    /// <summary>
    /// A remote image may be loaded into a view of this context: the context is usable (Glide fails
    /// on a finishing or destroyed activity) and the network is connected.
    /// </summary>
    public static bool CheckImageLoadOkay ( Context context )
    {
        if ( !context.IsSafe () ) return false;

        var connectivity = (ConnectivityManager)context.GetSystemService(Context.ConnectivityService);
        return connectivity?.ActiveNetworkInfo?.IsConnected ?? false;
    }
}
