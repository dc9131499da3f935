// Stand-in for Android.Telephony: the namespace an app file imports; nothing in it is called.
namespace Android.Telephony
{
	public class TelephonyManager : Java.Lang.Object
	{
	}
}
