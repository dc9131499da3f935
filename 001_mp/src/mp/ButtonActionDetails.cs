using Android.App;
using Android.Content;
using Android.OS;
using mp.Activities;
using mp.Core.Models;
using mp.Fragments;

namespace mp
{
	/// <summary>
	/// The public side of a listing's seller: the seller's listings, found by a search by seller.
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

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			// After recreation the fragment manager has the fragment back already.
			if (savedInstanceState == null)
			{
				var fragment = ListingsFragment.NewInstance(new PageFilters { Seller = Intent.GetStringExtra(ExtraSeller) }, false);
				SupportFragmentManager.BeginTransaction().Add(Android.Resource.Id.Content, fragment).Commit();
			}
		}
	}
}
