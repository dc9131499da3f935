/*
 * Lets the user choose a fee, shows it without and with VAT, and pays it through the Braintree
 * Drop-in. The fee lives in one PaymentViewModel that is stored as JSON under the "model" key.
 * SaveModel writes it into Arguments after every change and into the saved state, and RestoreModel
 * reads it back in OnViewStateRestored. The single-fee option pins the amount to the model's
 * minimum; otherwise the seek bar picks it in steps of 5. OnPayClick opens an order and fetches a
 * client token before it starts the Drop-in, and OnActivityResult sends the returned nonce to the
 * server.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Com.Braintreepayments.Api.Dropin;
using mp.Libs;
using RalmeMex;
using Newtonsoft.Json;
using System.Globalization;
using System.Net;
using System.Threading.Tasks;
using AndroidX.LocalBroadcastManager.Content;
using mp.Core.ViewModels;

namespace mp.Fragments
{
	public partial class PaymentFragment : BaseFragment
	{
		RadioGroup radioGroup;
		TextView textAmount;
		Button buttonCancel;
		Button buttonPay;
		TextView textExcl;
		TextView textIncl;
		SeekBar seekBarExcl;

		const string TagArg1 = "model";
		const int LoadPaymentRequestCode = 1;

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) 
		{
			// Use this to return your own custom view for this Fragment
			var fragView = inflater.Inflate (Resource.Layout.fragment_payment, container, false);
			return fragView;
		}

		public override void OnViewCreated (View view, Bundle savedInstanceState)
		{
			base.OnViewCreated (view, savedInstanceState);

			radioGroup = view.FindViewById<RadioGroup> (Resource.Id.radioGroup);
			buttonCancel = view.FindViewById<Button> (Resource.Id.buttonCancel);
			buttonPay = view.FindViewById<Button> (Resource.Id.buttonPay);
			textExcl = view.FindViewById<TextView> (Resource.Id.textViewExcl);
			textIncl = view.FindViewById<TextView> (Resource.Id.textViewIncl);
			seekBarExcl = view.FindViewById<SeekBar> (Resource.Id.seekBarExcl);
			textAmount = view.FindViewById<TextView> (Resource.Id.textViewAmountId);

			// Every progress change recomputes the amount and refreshes the shown totals at once.
			seekBarExcl.SetOnSeekBarChangeListener (new ProgressChangeListener (this));
			radioGroup.CheckedChange += OnFeeModeChanged;
			buttonPay.Click += OnPayClick;
			buttonCancel.Click += OnCancelClick;
		}

		void SaveModel(Bundle bundle)
		{
			if (bundle != null)
			{
				bundle.PutString (TagArg1, JsonConvert.SerializeObject(paymentModel));
			}
		}

		public override void OnSaveInstanceState (Bundle outState)
		{
			base.OnSaveInstanceState (outState);
			SaveModel (outState);
		}

		/// <summary>
		/// A saved state holds the model as the user left it. Without one, the model comes from
		/// Arguments and the VAT rate is fetched, and only then are the totals first shown.
		/// </summary>
		public override async void OnViewStateRestored (Bundle savedInstanceState)
		{
			base.OnViewStateRestored (savedInstanceState);
			if (savedInstanceState != null)
			{
				RestoreModel (savedInstanceState);
			}
			else
			{
				RestoreModel (Arguments);
				await LoadConstants ();
			}

			UpdateTotals ();
		}

		void ApplyFeeMode()
		{
			// With the single fee chosen the amount is pinned to the minimum. In either mode the
			// model is then written back into Arguments.
			if (paymentModel.PaySingle)
			{
				paymentModel.AmountExcl = paymentModel.MinAmount;
			}
			SaveModel (Arguments);
		}

		void UpdateAmount(int progress)
		{
			// Progress from 0 to 100 maps linearly from MinAmount up to 240 and is rounded down to
			// a multiple of 5. With MinAmount 40, progress 33 gives 0.33 × 200 + 40 = 106, which
			// becomes 21 × 5 = 105.
			if (progress == 0)
			{
				paymentModel.AmountExcl = paymentModel.MinAmount;
			}
			else
			{
				var maxAmount = new decimal (240);
				var amount = ((decimal)progress / 100.0m * (maxAmount - paymentModel.MinAmount)) + paymentModel.MinAmount;
				paymentModel.AmountExcl = ((int)(amount / 5.0m)) * 5.0m;
			}

			SaveModel (Arguments);
		}

		void OnCancelClick (object sender, EventArgs e)
		{
			Activity.Finish ();
		}

		void OnFeeModeChanged (object sender, RadioGroup.CheckedChangeEventArgs e)
		{
			// Leaving the single fee takes the amount from the seek bar's current position instead
			// of keeping the minimum.
			if (radioGroup.CheckedRadioButtonId == Resource.Id.radioButtonSingleFee)
			{
				paymentModel.PaySingle = true;
			}
			else
			{
				paymentModel.PaySingle = false;
				UpdateAmount (seekBarExcl.Progress);
			}
			ApplyFeeMode ();
			UpdateTotals ();
		}

		public async override void OnActivityResult(int requestCode, int resultCode, Intent data)
		{
			var activity = GetBaseActivity ();
			// While offline the Drop-in's result is ignored and the activity stays open.
			if (!IsOnline)
			{
				return;
			}

			// FirstUser means no outcome yet. Only Ok (-1) and Canceled (0) are below it, and only
			// those make the activity finish.
			var activityResult = Result.FirstUser;
			if (requestCode == LoadPaymentRequestCode)
			{
				if (resultCode == (int)Result.Ok)
				{
					var result = data.GetParcelableExtra (DropInResult.ExtraDropInResult) as DropInResult;
					string nonce = result.PaymentMethodNonce.Nonce;
					// The order id set in OnPayClick ties this payment to the order already opened
					// on the server.
					if (nonce != null && !string.IsNullOrEmpty(paymentModel.OrderUID))
					{
						activity.ShowSpinner (true);

						var client = ClientFact.FetchByCode (AuthorizationProvider.Get (activity), 0, activity, ClientSettings.Get (activity));
						var (status, response) = await client.PayWithBraintree(nonce, paymentModel.AmountIncl, paymentModel.OrderUID);
						// Any other status leaves the result at FirstUser, so the activity stays
						// open once the spinner is hidden.
						if ((int)status == 200)
						{
							if (response != null && response.Success)
							{
								// Tells any listener for billing updates that the payment went
								// through.
								LocalBroadcastManager.GetInstance (Context).SendBroadcast (new Intent (BroadcastIntents.BillingUpdateAction));
								activityResult = Result.Ok;
							}
							else
							{
								Helpers.SafeToast (Activity, GetString (Resource.String.ErrorTransactionConfirm), ToastLength.Short);
								activityResult = Result.FirstUser;
							}
						}

						activity.ShowSpinner (false);
					}
				}
				else if (resultCode == (int)Result.Canceled)
				{
					activityResult = Result.Canceled;
				}
				else
				{
					var error = data.GetSerializableExtra (DropInActivity.ExtraError) as Java.Lang.Exception;
					Helpers.SafeToast (this.Activity, GetString (Resource.String.ErrorGeneral), ToastLength.Short);
					activityResult = Result.FirstUser;
				}

				if ((int)activityResult < (int)Result.FirstUser)
				{
					Activity.SetResult (activityResult);
					Activity.Finish();
				}
			}
		}

		/// <summary>
		/// Derives from Java.Lang.Object so Android can take it as a Java listener. Only progress
		/// changes are handled.
		/// </summary>
		private class ProgressChangeListener : Java.Lang.Object, SeekBar.IOnSeekBarChangeListener
		{
			private PaymentFragment fragment;

			public ProgressChangeListener (PaymentFragment fragment)
			{
				this.fragment = fragment;
			}

			public void OnProgressChanged (SeekBar seekBar, int progress, bool fromUser)
			{
				fragment.UpdateAmount (progress);
				fragment.UpdateTotals ();
			}

			public void OnStartTrackingTouch (SeekBar seekBar)
			{
			}

			public void OnStopTrackingTouch (SeekBar seekBar)
			{
			}
		}

		PaymentViewModel paymentModel = new PaymentViewModel ();

		/// <summary>
		/// Reads what SaveModel wrote; a bundle without it keeps the model as it is.
		/// </summary>
		void RestoreModel (Bundle bundle)
		{
			var json = bundle?.GetString (TagArg1);
			if (!string.IsNullOrEmpty (json))
			{
				paymentModel = JsonConvert.DeserializeObject<PaymentViewModel> (json);
			}
		}

		/// <summary>
		/// The VAT rate from the server's constants.
		/// </summary>
		async Task LoadConstants ()
		{
			var host = GetBaseActivity ();
			var constants = await ClientFact.FetchById (0, host, ClientSettings.Get (host)).IsCancelled ();
			// Only a 200 reply with a body changes the rate; otherwise the model keeps the VATRate
			// it already had.
			if (constants.Item1 == HttpStatusCode.OK && constants.Item2 != null)
			{
				paymentModel.VATRate = (decimal)constants.Item2.VATRate;
			}
		}

		void UpdateTotals ()
		{
			// The invariant culture keeps a dot as the decimal separator whatever the device
			// language.
			textExcl.Text = paymentModel.AmountExcl.ToString ("0.00", CultureInfo.InvariantCulture);
			textIncl.Text = paymentModel.AmountIncl.ToString ("0.00", CultureInfo.InvariantCulture);
			textAmount.Text = paymentModel.AmountExcl.ToString ("0.00", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The order is opened on the server for the amount with VAT, then the Drop-in takes the
		/// payment with the member's client token; its answer comes back to OnActivityResult.
		/// </summary>
		async void OnPayClick (object sender, EventArgs e)
		{
			var host = GetBaseActivity ();
			if (!IsOnline)
			{
				return;
			}

			host.ShowSpinner (true);
			// The order carries the amount without and with VAT plus the rate. The spinner stays
			// up until both this request and the token request have returned.
			var order = await ClientFact.FetchByCode (AuthorizationProvider.Get (host), 0, host, ClientSettings.Get (host)).StartTransaction (new StartTransactionRequest {
				BilledAmount = paymentModel.AmountIncl,
				TotalExcl = paymentModel.AmountExcl,
				VATRate = paymentModel.VATRate,
				TotalIncl = paymentModel.AmountIncl,
				PaymentMethod = EPaymentMethod.Braintree
			});
			var token = await ClientFact.FetchFiltered (AuthorizationProvider.Get (host), 0, host, ClientSettings.Get (host)).RequestBTToken ();
			host.ShowSpinner (false);

			// A failed or empty reply from either request stops the payment before the Drop-in
			// opens.
			if (order.Item1 != HttpStatusCode.OK || order.Item2 == null || !order.Item2.Success || token.Item1 != HttpStatusCode.OK || token.Item2 == null)
			{
				Helpers.SafeToast (Activity, GetString (Resource.String.ErrorGeneral), ToastLength.Short);
				return;
			}

			paymentModel.OrderUID = order.Item2.OrderUID;
			// The Drop-in is given the amount with VAT, with two decimals and a dot.
			var request = new DropInRequest ().ClientToken (token.Item2.Token).Amount (paymentModel.AmountIncl.ToString ("0.00", CultureInfo.InvariantCulture));
			StartActivityForResult (request.GetIntent (Activity), LoadPaymentRequestCode);
		}
	}
}
