using Android.App;
using Android.Content;
using mp.Activities;

namespace mp
{
	/// <summary>
	/// The user's own listings, opened on a tab, with one listing to manage (-1 for none).
	/// </summary>
	[Activity(Label = "@string/app_name")]
	public class UserItemsActivity : BaseActivity
	{
		const string ExtraItemId = "itemid";
		const string ExtraTab = "tab";

		public static Intent NewInstance(Context context, long itemId, long tab)
		{
			var intent = new Intent(context, typeof(UserItemsActivity));
			intent.PutExtra(ExtraItemId, itemId);
			intent.PutExtra(ExtraTab, tab);
			return intent;
		}
	}
}
