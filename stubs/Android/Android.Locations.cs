// Stand-in for Android.Locations: the app imports the namespace (ItemClient, ICache, Helpers) but calls
// nothing in it; Location is here only so that the namespace exists.
namespace Android.Locations
{
	public class Location : Java.Lang.Object
	{
	}
}
