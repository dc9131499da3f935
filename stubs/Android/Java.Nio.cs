// Stand-in for Java.Nio: Helpers imports Java.Nio.Channels but calls nothing in it; FileChannel is here
// only so that the namespace exists.
namespace Java.Nio.Channels
{
	public abstract class FileChannel : Java.Lang.Object
	{
	}
}
