using Android.App;
using Android.Content;
using Android.OS;
using mp.Activities;
using mp.Fragments;

namespace mp
{
	/// <summary>
	/// One job's details, opened from a jobs list by the job's id. The application form that the
	/// details open goes into the same frame.
	/// </summary>
	[Activity(Label = "@string/app_name", Theme = "@style/MyTheme")]
	public class JobDetailsActivity : BaseActivity
	{
		const string ExtraJobId = "jobId";

		public static Intent NewIntent(Context context, long jobId)
		{
			var intent = new Intent(context, typeof(JobDetailsActivity));
			intent.PutExtra(ExtraJobId, jobId);
			return intent;
		}

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			SetContentView(Resource.Layout.activity_jobdetails);

			// After a recreation the fragment manager has the details back already.
			if (savedInstanceState == null)
			{
				SupportFragmentManager.BeginTransaction()
					.Add(Resource.Id.frame_container, JobDetailsFragment.NewInstance(Intent.GetLongExtra(ExtraJobId, 0)))
					.Commit();
			}
		}
	}
}
