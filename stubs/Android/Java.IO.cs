// Stand-in for Java.IO: what Intent's serializable extras are typed as.
using Android.Runtime;

namespace Java.IO
{
	public interface ISerializable : IJavaObject
	{
	}
}
