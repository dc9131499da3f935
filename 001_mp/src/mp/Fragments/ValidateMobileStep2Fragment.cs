/*
 * Second pane of the mobile validation flow. It shows the number, the code typed so far and the
 * last error, all read from the shared model. Continue sends the code to the server. If
 * UpdateFromResult reports the validation incomplete, the labels are redrawn from the updated
 * model; otherwise the model goes to the parent ValidateMobileFragment, which moves on to the next
 * pane.
 */
using System;
using System.Threading.Tasks;
using Android.OS;
using Android.Views;
using Android.Widget;
using RalmeMex;

namespace mp.Fragments
{
	public partial class ValidateMobileStep2Fragment : BaseValidateMobileFragment
	{
		private Button _btnContinue;
		private EditText _etCode;
		private TextView _tvPhoneNumber;
		private TextView _tvResend;
		private TextView _tvError;
		private LinearLayout _llAttemptsLeft;

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			return inflater.Inflate(Resource.Layout.validate_mobile_step2, container, false);
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);

			_btnContinue = view.FindViewById<Button>(Resource.Id.btn_code_continue);
			_etCode = view.FindViewById<EditText>(Resource.Id.et_code);
			_tvPhoneNumber = view.FindViewById<TextView>(Resource.Id.tv_phone_number);
			_tvResend = view.FindViewById<TextView>(Resource.Id.tv_resend);
			_tvError = view.FindViewById<TextView>(Resource.Id.tv_error);
			_llAttemptsLeft = view.FindViewById<LinearLayout>(Resource.Id.ll_attempts_left);

			_btnContinue.Click += BtnContinueOnClick;
			_tvResend.Click += TvResendOnClick;
		}

		private void TvResendOnClick(object sender, EventArgs e)
		{
		}

		protected override async Task InitModel()
		{
			await Task.CompletedTask;
		}

		public override void InitUI()
		{
			SetLabels();
		}

		private void SetLabels()
		{
			// Het model
			_tvPhoneNumber.Text = Model.PhoneNumber;
			_etCode.Text = Model.CodeEntered;

			// The error is cleared first so that a message from an earlier attempt does not stay
			// when the model now holds none.
			HideError();

			// LastErrorDetail wins over Status.Error, and at most one of them is shown.
			if (!string.IsNullOrEmpty(Model.LastErrorDetail))
				ShowError(Model.LastErrorDetail);

			else if (!string.IsNullOrEmpty(Model.Status.Error))
				ShowError(Model.Status.Error);

			// The attempts-left row is hidden only when validation failed and is blocked; any
			// other state shows it.
			if (Model.Status.Status == EMobileValidationStatus.ValidationFailed && Model.Status.ValidationBlocked)
				_llAttemptsLeft.SetVisibleOrGone(false);
			else
				_llAttemptsLeft.SetVisibleOrGone(true);
		}

		private void ShowError(string error)
		{
			_tvError.Text = error;
			_tvError.Visibility = ViewStates.Visible;
			HideSoftKeyboard(_tvError);
		}

		private void HideError()
		{
			_tvError.Text = "";
			_tvError.Visibility = ViewStates.Gone;
		}

		/// <summary>
		/// Sends the code entered; once the server takes it, the last pane shows the outcome, and
		/// otherwise the error shows here.
		/// </summary>
		private async void BtnContinueOnClick(object sender, EventArgs e)
		{
			Model.CodeEntered = _etCode.Text;
			HideSoftKeyboard(_etCode);
			// The spinner stays up for the whole request and is closed before either branch below.
			ShowSpinner(true);
			var client = ClientFact.FetchByCode(AuthorizationProvider.Get(Activity), 0, RealHostActivity, ClientSettings.Get(Activity));
			// The login id comes from the local cache. The model keeps the code so that SetLabels
			// can put it back in the field after a failure.
			var result = await client.CompleteMobileValidation(LocalCache.GetLoginId(), Model.CodeEntered);
			bool completed = UpdateFromResult(result);
			CloseProgressDialog();
			if (!completed)
			{
				SetLabels();
				return;
			}
			// This pane must sit inside a ValidateMobileFragment; any other parent leaves
			// viewModelFrag null.
			var viewModelFrag = ParentFragment as ValidateMobileFragment;
			viewModelFrag.UpdateModel(Model);
			viewModelFrag.NextStep();
		}
	}
}
