using Android.App;
using Android.Content;
using mp.Core.Models;
using mp.Fragments;

namespace mp
{
	/// <summary>
	/// The public side of a listing's seller: the seller's listings, found by a search by seller, on a
	/// main screen of their own, whose filter drawer the list's Filters and Sort use.
	/// </summary>
	[Activity(Label = "@string/app_name")]
	public class ButtonActionDetails : MainActivity
	{
		const string ExtraSeller = "seller";

		public static Intent NewInstance(Activity activity, string seller)
		{
			var intent = new Intent(activity, typeof(ButtonActionDetails));
			intent.PutExtra(ExtraSeller, seller);
			return intent;
		}

		protected override AndroidX.Fragment.App.Fragment StartScreen() => ListingsFragment.NewInstance(new PageFilters { Seller = Intent.GetStringExtra(ExtraSeller) }, false);
	}
}
