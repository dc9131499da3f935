using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using mp.Fragments;

namespace mp.Activities
{
	/// <summary>
	/// Opened by http and https links on any host whose path starts with /forgot/reset:
	/// the e-mailed link's token goes to the reset-password screen.
	/// </summary>
	[Activity(Label = "Reset Password")]
	[IntentFilter(new[] { Intent.ActionView },
				 Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable },
				 DataSchemes = new[] { "http", "https" },
				 AutoVerify = true,
				 DataHosts = new[] { "*" },
				 DataPathPrefix = "/forgot/reset")
	]
	public class ResetPasswordActivity : BaseActivity
	{
		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			// After a recreation the fragment manager has the screen back already, with its token.
			if (savedInstanceState == null)
			{
				UrlQuerySanitizer q = new UrlQuerySanitizer();
				q.AllowUnregisteredParamaters = true;
				q.UnregisteredParameterValueSanitizer = UrlQuerySanitizer.AllButNulLegal;
				q.ParseUrl(Intent.Data.ToString());
				var token = q.GetValue("token") ?? "";
				SupportFragmentManager.BeginTransaction()
					.Add(Android.Resource.Id.Content, ResetPasswordFragment.NewInstance(token))
					.Commit();
			}
		}
	}
}
