// Stand-in for the Braintree SDK types that the Drop-in binding and the app name but the binding
// does not define: the core models, CardType, ThreeDSecureAdditionalInformation and DropInActivity,
// plus the fake JVM's answers for DropInRequest.
using System;
using System.Runtime.CompilerServices;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using AndroidX.AppCompat.App;
using Java.Interop;

namespace Com.Braintreepayments.Api.Models
{
	public class PaymentMethodNonce : Java.Lang.Object
	{
		public string Nonce { get; set; }
	}

	public class GooglePaymentRequest : Java.Lang.Object
	{
	}

	public class PayPalRequest : Java.Lang.Object
	{
	}

	public class ThreeDSecureRequest : Java.Lang.Object
	{
	}
}

namespace Com.Braintreepayments.Cardform.Utils
{
	public sealed class CardType : Java.Lang.Enum
	{
		CardType(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}
	}
}

namespace Com.Braintreepayments.Api
{
	public class ThreeDSecureAdditionalInformation : Java.Lang.Object
	{
	}
}

namespace Com.Braintreepayments.Api.Dropin
{
	// Answers Result.Canceled with an empty Intent, unless a test set NextResult/NextData for the next launch.
	public class DropInActivity : AppCompatActivity
	{
		public const string ExtraError = "com.braintreepayments.api.dropin.EXTRA_ERROR";
		public const string ExtraCheckoutRequest = "com.braintreepayments.api.EXTRA_CHECKOUT_REQUEST";

		public static Result NextResult { get; set; } = Result.Canceled;
		public static Intent NextData { get; set; }

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			SetResult(NextResult, NextData ?? new Intent());
			NextResult = Result.Canceled;
			NextData = null;
			Finish();
		}
	}

	// The fake JVM's answers for DropInRequest where Java does more than store a builder's value.
	static class DropInRequestAnswers
	{
		const string Request = "com/braintreepayments/api/dropin/DropInRequest";

#pragma warning disable CA2255
		[ModuleInitializer]
#pragma warning restore CA2255
		internal static void Register()
		{
			JniPeerValues.Hook(Request, "getIntent", (self, args) =>
			{
				var intent = new Intent((Context)args[0], typeof(DropInActivity));
				intent.PutExtra(DropInActivity.ExtraCheckoutRequest, (IParcelable)self);
				return intent;
			});
			JniPeerValues.Hook(Request, "getAuthorization", (self, args) => JniPeerValues.Get(self, "clientToken") ?? JniPeerValues.Get(self, "tokenizationKey"));
			JniPeerValues.Hook(Request, "getDefaultVaultSetting", (self, args) => JniPeerValues.Get(self, "vaultCard") ?? true);
			JniPeerValues.Hook(Request, "isSaveCardCheckBoxShown", (self, args) => JniPeerValues.Get(self, "allowVaultCardOverride") ?? false);
			foreach (var kind in new[] { "Card", "GooglePayment", "PayPal", "Venmo" })
				JniPeerValues.Hook(Request, "is" + kind + "Enabled", (self, args) => !(JniPeerValues.Get(self, "disable" + kind) is true));
		}
	}
}
