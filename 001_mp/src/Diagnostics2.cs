/*
 * Log takes a message and has an empty body, so calls have no effect.
 */
using Android.OS;
using Android.Widget;

class Diagnostics2 
{
    public static void Log ( string    message   )
    {
    }
}
