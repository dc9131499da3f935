using Android.Content;
using Android.OS;

namespace mp.Libs
{
    /// <summary>
    /// What the app tells the server about the device it runs on.
    /// </summary>
    public static class ContextHelper
    {
        /// <summary>
        /// The device's model name, e.g. for an app rating.
        /// </summary>
        public static string GetDeviceType(Context context)
        {
            return Build.Model;
        }
    }
}
