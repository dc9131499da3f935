using Android.Content;
using mp;

/// <summary>
/// Checks made before network work starts.
/// </summary>
static class ConnectivityChecker
{
    /// <summary>
    /// An image may be loaded into a view of this context only while the context is usable (Glide
    /// fails on a destroyed or finishing activity).
    /// </summary>
    public static bool CheckImageLoadOkay(Context context)
    {
        return context.IsSafe();
    }
}
