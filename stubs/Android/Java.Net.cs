// Stand-in for Java.Net: the app imports the namespace; URL (named by NotificationUtils) keeps its text.
namespace Java.Net
{
	public class URL : Java.Lang.Object
	{
		readonly string spec;

		public URL(string spec) => this.spec = spec;

		public override string ToString() => spec;
	}
}
