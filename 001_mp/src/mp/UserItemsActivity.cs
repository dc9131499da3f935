using Android.App;
using Android.Content;
using Android.OS;
using mp.Activities;
using mp.Fragments;
using RalmeMex;

namespace mp
{
	/// <summary>
	/// The user's own listings, opened on a tab, with one listing to manage (-1 for none). Without a
	/// tab it runs the add-listing wizard: on the listing to manage, or for a new listing.
	/// </summary>
	[Activity(Label = "@string/app_name")]
	public class UserItemsActivity : PropertyPostingBaseActivity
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

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			// After recreation the fragment manager has the fragment back already.
			if (savedInstanceState == null)
			{
				long itemId = Intent.GetLongExtra(ExtraItemId, -1);
				long tab = Intent.GetLongExtra(ExtraTab, -1);

				// The tabs are the screen's manage and past-listings tabs, in the order of its view modes.
				AndroidX.Fragment.App.Fragment fragment = tab >= 0
					? MyListingsFragment.NewInstance(tab == (long)MyListingsViewMode.ShowExpired)
					: AddListingFragment.NewInstance(itemId > 0 ? itemId : 0);
				SupportFragmentManager.BeginTransaction().Add(Android.Resource.Id.Content, fragment).Commit();
			}
		}

		/// <summary>
		/// The screen may take Back for itself (the wizard steps back); otherwise Back goes on as usual.
		/// </summary>
		public override void OnBackPressed()
		{
			if (!(SupportFragmentManager.FindFragmentById(Android.Resource.Id.Content) is BaseFragment fragment && fragment.OnBackPressed()))
			{
				base.OnBackPressed();
			}
		}

		/// <summary>
		/// After the wizard's seller-type step: the type chosen goes into its listing and it moves on.
		/// </summary>
		public override void GoToNextActivity()
		{
			((AddListingFragment)SupportFragmentManager.FindFragmentById(Android.Resource.Id.Content)).SellerTypeChosen(m_PropertySellerType);
		}
	}
}
