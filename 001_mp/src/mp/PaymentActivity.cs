using Android.App;
using Android.Content;
using Android.OS;
using mp.Activities;
using mp.Core.ViewModels;
using mp.Fragments;
using Newtonsoft.Json;

namespace mp
{
	/// <summary>
	/// Hosts the payment screen for the amount of the given model; it answers Ok once paid and
	/// Canceled when the user gives up.
	/// </summary>
	[Activity(Label = "@string/app_name")]
	public class PaymentActivity : BaseActivity
	{
		const string ExtraModel = "model";

		public static Intent NewIntent(Context context, PaymentViewModel model)
		{
			var intent = new Intent(context, typeof(PaymentActivity));
			intent.PutExtra(ExtraModel, JsonConvert.SerializeObject(model));
			return intent;
		}

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			// The fragment reads the model from its arguments under the same key.
			if (savedInstanceState == null)
			{
				var args = new Bundle();
				args.PutString(ExtraModel, Intent.GetStringExtra(ExtraModel));
				SupportFragmentManager.BeginTransaction().Add(Android.Resource.Id.Content, new PaymentFragment { Arguments = args }).Commit();
			}
		}
	}
}
