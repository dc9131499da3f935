/*
 * Last pane of the mobile validation flow, drawn from the status in the shared model. It sets the
 * lock and unlock icons, a status line and a message, and decides whether Continue can be pressed.
 * Continue resets the status to ValidationRequired and hands the model back to the parent
 * ValidateMobileFragment, which then redraws itself.
 */
using System;
using System.Threading.Tasks;
using Android.OS;
using Android.Views;
using Android.Widget;
using RalmeMex;

namespace mp.Fragments
{
	public partial class ValidateMobileStep3Fragment : BaseValidateMobileFragment
	{
		private ImageView _ivLock;
		private ImageView _ivUnlock;
		private TextView _tvValidationStatus;
		private TextView _tvValidationMessage;
		private Button _btnContinue;

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			View view = inflater.Inflate(Resource.Layout.validate_mobile_step3, container, false);

			return view;
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);

			_ivLock = view.FindViewById<ImageView>(Resource.Id.iv_lock);
			_ivUnlock = view.FindViewById<ImageView>(Resource.Id.iv_unlock);
			_tvValidationStatus = view.FindViewById<TextView>(Resource.Id.tv_validation_status);
			_tvValidationMessage = view.FindViewById<TextView>(Resource.Id.tv_validation_message);
			_btnContinue = view.FindViewById<Button>(Resource.Id.btn_continue);

			_btnContinue.Click += BtnContinueOnClick;
		}

		protected override async Task InitModel()
		{
			await Task.CompletedTask;
		}

		public override void InitUI()
		{
			// Statuses not listed here leave the views as the layout inflated them.
			switch (Model.Status.Status)
			{
			case EMobileValidationStatus.ValidationSucceeded:

				// Success shows the lock icon, writes only the status line and turns Continue off.
				_ivLock.Visibility = ViewStates.Visible;
				_ivUnlock.Visibility = ViewStates.Gone;
				_tvValidationStatus.Text = LeadStringResources.User_Verification_Successful;

				DisableContinue();
				break;

			case EMobileValidationStatus.ValidationInternalError:

				_ivLock.Visibility = ViewStates.Gone;
				_ivUnlock.Visibility = ViewStates.Visible;
				_tvValidationStatus.Text = LeadStringResources.User_Verification_Failed;
				_tvValidationMessage.Text = LeadStringResources.An_error_occurred_while_verifying_your_phone_number;

				// An internal error also turns Continue off, here by setting Enabled directly,
				// which has the same effect as DisableContinue.
				_btnContinue.Enabled = false;
				break;

			// This case leaves Continue enabled, so from here the user can start verifying the
			// number.
			case EMobileValidationStatus.ValidationNotRequired:

				_ivLock.Visibility = ViewStates.Gone;
				_ivUnlock.Visibility = ViewStates.Visible;
				_tvValidationStatus.Text = LeadStringResources.User_Verification_Has_Not_Been_Completed;
				_tvValidationMessage.Text = LeadStringResources.Verify_your_number_to_have_your_posts_showed_first;

				break;
			}
		}

		private void DisableContinue()
		{
			_btnContinue.Enabled = false;
		}

		/// <summary>
		/// Continue goes on to verify the number: the host starts again from the first pane.
		/// </summary>
		private void BtnContinueOnClick(object sender, EventArgs e)
		{
			var viewModelFrag = ParentFragment as ValidateMobileFragment;
			// The status is changed before UpdateModel, since the parent redraws from the model it
			// receives.
			Model.Status.Status = EMobileValidationStatus.ValidationRequired;
			viewModelFrag.UpdateModel(Model);
			viewModelFrag.InitUI();
		}
	}
}
