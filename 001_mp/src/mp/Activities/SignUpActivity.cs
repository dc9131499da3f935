using Android.App;
using Android.OS;
using mp.Fragments;

namespace mp.Activities
{
	/// <summary>
	/// Hosts the sign-up pages in frame_container, starting with page 1.
	/// </summary>
	[Activity(Label = "@string/login_sign_up", Theme = "@style/MyTheme")]
	public class SignUpActivity : BaseActivity
	{
		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			SetContentView(Resource.Layout.activity_signup);

			// After recreation the fragment manager has already restored the page on screen.
			if (savedInstanceState == null)
			{
				SupportFragmentManager.BeginTransaction().Add(Resource.Id.frame_container, new SignUpFragment()).Commit();
			}
		}
	}
}
