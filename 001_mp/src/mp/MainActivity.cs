using Android.App;
using Android.OS;
using mp.Activities;
using mp.Fragments;

namespace mp
{
	/// <summary>
	/// The launcher: the screens go into frame_container, with the navigation drawer on the left
	/// and the filter drawer on the right. The clients it is handed to ask it about failed requests.
	/// </summary>
	[Activity(Label = "@string/app_name", MainLauncher = true, Theme = "@style/MyTheme")]
	public class MainActivity : BaseActivity
	{
		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			SetContentView(Resource.Layout.activity_main);

			// The start screen; after a recreation the fragment manager has it back already.
			if (savedInstanceState == null)
			{
				SupportFragmentManager.BeginTransaction()
					.Add(Resource.Id.frame_container, new HomeFragment())
					.Commit();
			}
		}
	}
}
