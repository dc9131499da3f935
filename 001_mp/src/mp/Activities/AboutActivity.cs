using Android.App;
using Android.OS;
using mp.Fragments;

namespace mp.Activities
{
	/// <summary>
	/// Hosts the main AboutFragment to provide phase about help. The component contains an embedded web view to route out to the help web site.
	/// </summary>
	[Activity(Label = "About")]
	public class AboutActivity : BaseActivity
	{
		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			SetContentView(Resource.Layout.activityAbout);

			// After recreation the fragment manager has already restored the fragment, so a new
			// one is added only on first creation.
			var _fragment = SupportFragmentManager.FindFragmentById(Resource.Id.about_frame);
			if (null == _fragment)
			{
				_fragment = AboutFragment.NewInstance();
				SupportFragmentManager.BeginTransaction().Add(Resource.Id.about_frame, _fragment).Commit();
			}
		}
	}
}
