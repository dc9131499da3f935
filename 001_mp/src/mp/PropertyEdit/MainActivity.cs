using Android.App;
using Android.OS;
using mp.Activities;
using mp.Core.ViewModels;
using mp.Fragments;

namespace mp.PropertyEdit
{
	/// <summary>
	/// Edits the seller type of a property listing picked from My Listings; once it is saved the
	/// screen is done.
	/// </summary>
	[Activity(Theme = "@style/MyTheme")]
	public class MainActivity : BaseActivity
	{
		/// <summary>
		/// The property listing being edited; null when none is.
		/// </summary>
		public static ListItemModel m_PropertyFromMyListings;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			// After recreation the fragment manager has the fragment back already.
			if (savedInstanceState == null)
			{
				SupportFragmentManager.BeginTransaction().Add(Android.Resource.Id.Content, PropertySellerTypeFragment.NewInstance()).Commit();
			}
		}

		public void GoToNextActivity()
		{
			SetResult(Result.Ok);
			Finish();
		}
	}
}
