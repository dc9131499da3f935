using Android.OS;
using Android.Views;
using Android.Widget;
using mp.PropertyEdit;
using Org.Json;
using System;
using System.Threading.Tasks;

namespace mp.Fragments
{
	public abstract partial class BaseValidateMobileFragment : BaseFragment
	{
		/// <summary>
		/// Subclasses load the model here; OnTokenAcquired awaits it and then calls InitUI.
		/// </summary>
		protected abstract Task InitModel();
		public abstract void InitUI();

		void SetStateBase(Bundle b)
		{
			if (b != null)
			{
				b.PutString(ArgumentModel, Newtonsoft.Json.JsonConvert.SerializeObject(Model));
			}
		}

		static string ArgumentModel = "model";

		public override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);
			this.SetStateBase(outState);
		}

		public override void OnViewStateRestored(Bundle savedInstanceState)
		{
			base.OnViewStateRestored(savedInstanceState);

			// On a restore the saved model is loaded before the UI is rebuilt; a first creation
			// waits for OnTokenAcquired instead.
			if (savedInstanceState != null)
			{
				this.LoadState(savedInstanceState);
				InitUI();
			}
		}

		public async override void OnTokenAcquired()
		{
			await InitModel();
			InitUI();
		}
	}
}
