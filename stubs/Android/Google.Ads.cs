// Stand-in for Google Play services' advertising id (Google.Ads.Identifier): it answers with no id.
using Android.Content;

namespace Google.Ads.Identifier
{
	public class AdvertisingIdClient : Java.Lang.Object
	{
		public static Info GetAdvertisingIdInfo(Context context) => new Info();

		public class Info : Java.Lang.Object
		{
			internal Info()
			{
			}

			public string Id => null;
		}
	}
}
