using Android.App;
using Android.Content;
using mp.Activities;

namespace mp
{
	/// <summary>
	/// The public profile of a listing's seller.
	/// </summary>
	[Activity(Label = "@string/app_name")]
	public class ButtonActionDetails : BaseActivity
	{
		const string ExtraSeller = "seller";

		public static Intent NewInstance(Activity activity, string seller)
		{
			var intent = new Intent(activity, typeof(ButtonActionDetails));
			intent.PutExtra(ExtraSeller, seller);
			return intent;
		}
	}
}
