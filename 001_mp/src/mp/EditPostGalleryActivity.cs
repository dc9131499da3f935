using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using mp.Activities;
using mp.Fragments;

namespace mp
{
	/// <summary>
	/// Hosts the full-screen photo viewer; it hands back the index of the photo it was left on.
	/// </summary>
	[Activity(Label = "@string/app_name")]
	public class EditPostGalleryActivity : BaseActivity
	{
		const string ExtraUrls = "urls";
		const string ExtraIndex = "index";
		const string ExtraFullScreen = "fullscreen";

		public static Intent NewInstance(Context context, List<string> urls, int index, bool fullScreen)
		{
			var intent = new Intent(context, typeof(EditPostGalleryActivity));
			intent.PutExtra(ExtraUrls, urls.ToArray());
			intent.PutExtra(ExtraIndex, index);
			intent.PutExtra(ExtraFullScreen, fullScreen);
			return intent;
		}

		public static void GetEditDetailsFromIntent(Intent data, ref int index)
		{
			PhotosFragment.GetResultFromIntent(data, out index);
		}

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			if (savedInstanceState == null)
			{
				var fragment = PhotosFragment.NewInstance(Intent.GetStringArrayExtra(ExtraUrls).ToList(), Intent.GetIntExtra(ExtraIndex, 0), Intent.GetBooleanExtra(ExtraFullScreen, false));
				SupportFragmentManager.BeginTransaction().Add(Android.Resource.Id.Content, fragment).Commit();
			}
		}

		/// <summary>
		/// Back leaves through the viewer, so the caller gets the photo index.
		/// </summary>
		public override void OnBackPressed()
		{
			if (!(SupportFragmentManager.FindFragmentById(Android.Resource.Id.Content) is BaseFragment fragment && fragment.OnBackPressed()))
			{
				base.OnBackPressed();
			}
		}
	}
}
