using Android.App;
using Android.Content;
using Android.OS;
using mp.Activities;
using mp.Fragments;

namespace mp
{
	/// <summary>
	/// Hosts the details of one listing; a listing row opens it with the row's title and image, which
	/// show while the listing loads.
	/// </summary>
	[Activity(Label = "@string/app_name")]
	public class ItemDetailsActivity : BaseActivity
	{
		const string ExtraItemId = "itemid";
		const string ExtraPreloaded = "preloaded";
		const string ExtraTitle = "title";
		const string ExtraImageUrl = "preimageurl";

		public static Intent NewIntent(Context context, long itemId, bool preloaded = false, string title = "", string imageUrl = "")
		{
			var intent = new Intent(context, typeof(ItemDetailsActivity));
			intent.PutExtra(ExtraItemId, itemId);
			intent.PutExtra(ExtraPreloaded, preloaded);
			intent.PutExtra(ExtraTitle, title ?? "");
			intent.PutExtra(ExtraImageUrl, imageUrl ?? "");
			return intent;
		}

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			// After recreation the fragment manager has the fragment back already.
			if (savedInstanceState == null)
			{
				var fragment = ItemDetailsFragment.NewInstance(Intent.GetLongExtra(ExtraItemId, -1), Intent.GetBooleanExtra(ExtraPreloaded, false), Intent.GetStringExtra(ExtraTitle), Intent.GetStringExtra(ExtraImageUrl));
				SupportFragmentManager.BeginTransaction().Add(Android.Resource.Id.Content, fragment).Commit();
			}
		}
	}
}
