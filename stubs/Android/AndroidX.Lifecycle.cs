// Stand-in for AndroidX Lifecycle: the ViewModel base class that app state holders derive from.
namespace AndroidX.Lifecycle
{
	public abstract class ViewModel : Java.Lang.Object
	{
	}
}
