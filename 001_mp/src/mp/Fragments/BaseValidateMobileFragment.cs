using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Views.InputMethods;
using mp.Core.ViewModels;
using Org.Json;
using RalmeMex;
using System;
using System.Net;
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

		/// <summary>
		/// The validation's state. The pager hands the host's model to each step, so they share it.
		/// </summary>
		public ValidateMobileViewModel Model = new ValidateMobileViewModel();

		/// <summary>
		/// Reads back what SetStateBase wrote.
		/// </summary>
		void LoadState(Bundle b)
		{
			string json = b.GetString(ArgumentModel);
			if (!string.IsNullOrEmpty(json))
			{
				Model = Newtonsoft.Json.JsonConvert.DeserializeObject<ValidateMobileViewModel>(json);
			}
		}

		protected void HideSoftKeyboard(View view)
		{
			var inputManager = (InputMethodManager)Activity.GetSystemService(Android.Content.Context.InputMethodService);
			inputManager?.HideSoftInputFromWindow(view.WindowToken, HideSoftInputFlags.None);
		}

		/// <summary>
		/// Sends the code to the number in Model, with the spinner up until CloseProgressDialog. The
		/// answer's status and error go into Model; true when the code was sent.
		/// </summary>
		protected async Task<bool> StartValidation()
		{
			ShowSpinner(true);
			var client = ClientFact.FetchByCode(AuthorizationProvider.Get(Activity), 0, RealHostActivity, ClientSettings.Get(Activity));
			var result = await client.ValidateMobile(LocalCache.GetLoginId(), Model.PhoneNumber);
			return UpdateFromResult(result);
		}

		/// <summary>
		/// Takes a validation answer into Model; true when the server reported no error.
		/// </summary>
		protected bool UpdateFromResult(Tuple<HttpStatusCode, ValidateMobileResult> result)
		{
			if (result.Item1 != HttpStatusCode.OK || result.Item2 == null)
			{
				return false;
			}
			Model.LastError = result.Item2.Error;
			Model.LastErrorDetail = result.Item2.ErrorDetail;
			Model.Status = result.Item2.Status;
			return Model.LastError == ValidateMobileError.None;
		}

		protected void CloseProgressDialog()
		{
			ShowSpinner(false);
		}
	}
}
