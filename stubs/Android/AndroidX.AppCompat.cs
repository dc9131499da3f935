// Stand-in for AndroidX AppCompat: the activity base class the Drop-in binding names.
namespace AndroidX.AppCompat.App
{
	public class AppCompatActivity : Android.App.Activity
	{
	}
}
