using Android.App;
using Android.Content;
using Android.OS;
using mp.Activities;
using mp.Fragments;

namespace mp
{
	/// <summary>
	/// Hosts the checkout of one listing that can be bought; its cancel and confirm close it.
	/// </summary>
	[Activity(Label = "@string/app_name")]
	public class CheckoutActivity : BaseActivity
	{
		const string ExtraItemId = "itemid";

		public static Intent NewIntent(Context context, long itemId)
		{
			var intent = new Intent(context, typeof(CheckoutActivity));
			intent.PutExtra(ExtraItemId, itemId);
			return intent;
		}

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			// After recreation the fragment manager has the fragment back already.
			if (savedInstanceState == null)
			{
				var fragment = CheckoutFragment.NewInstance(Intent.GetLongExtra(ExtraItemId, -1));
				SupportFragmentManager.BeginTransaction().Add(Android.Resource.Id.Content, fragment).Commit();
			}
		}
	}
}
