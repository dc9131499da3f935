/*
 * Packs a section id and a listing id into the intent. On first creation it reads them back and
 * builds the featured-options fragment from them, placing it in the activity's root content view.
 */
using Android.App;
using Android.Content;
using Android.OS;
using mp.Activities;
using mp.Fragments;

namespace mp
{
	/// <summary>
	/// Hosts the premium (featured) options of one listing; it answers Ok once an option is bought.
	/// </summary>
	[Activity(Label = "@string/app_name")]
	public class ExtraDetailsPremiumActivity : BaseActivity
	{
		const string ExtraSectionId = "sectionid";
		const string ExtraItemId = "itemid";

		public static Intent NewInstance(Context context, long sectionId, long itemId)
		{
			var intent = new Intent(context, typeof(ExtraDetailsPremiumActivity));
			intent.PutExtra(ExtraSectionId, sectionId);
			intent.PutExtra(ExtraItemId, itemId);
			return intent;
		}

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			// After a recreation the fragment manager restores the fragment itself, so adding it
			// here again would put a second copy on screen.
			if (savedInstanceState == null)
			{
				// A missing extra reads as -1.
				var fragment = FeaturedFragment.NewInstance(Intent.GetLongExtra(ExtraSectionId, -1), Intent.GetLongExtra(ExtraItemId, -1));
				SupportFragmentManager.BeginTransaction().Add(Android.Resource.Id.Content, fragment).Commit();
			}
		}
	}
}
