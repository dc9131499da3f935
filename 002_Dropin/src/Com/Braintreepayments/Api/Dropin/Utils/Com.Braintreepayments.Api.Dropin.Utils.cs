/*
 * Exposes the Java PaymentMethodType enum to managed code as a sealed class whose instances wrap
 * the Java constants. Each static constant property reads its Java static field on every access
 * and wraps the reference that comes back. The instance properties call Java getters on whichever
 * constant they are used on. The static helpers turn managed arguments into JNI references, call a
 * Java static method through the shared _members table, and turn the result back into wrappers or
 * managed arrays. Each of them deletes every local reference it creates itself.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Braintreepayments.Api.Dropin.Utils
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.braintreepayments.api.dropin.utils']/class[@name='PaymentMethodType']"
	[global::Android.Runtime.Register ("com/braintreepayments/api/dropin/utils/PaymentMethodType", DoNotGenerateAcw=true)]
	public sealed class PaymentMethodType : global::Java.Lang.Enum {
		// Metadata.xml XPath reference: path="/api/package[@name='com.braintreepayments.api.dropin.utils']/class[@name='PaymentMethodType']/field[@name='AMEX']"
		[Register ("AMEX")]
		public static global::Com.Braintreepayments.Api.Dropin.Utils.PaymentMethodType? Amex {
			// Every constant property follows this pattern: the field is read through JNI on each
			// access, nothing is cached in managed code, and the wrapper takes over the returned
			// local reference.
			get {
				const string __id = "AMEX.Lcom/braintreepayments/api/dropin/utils/PaymentMethodType;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<Com.Braintreepayments.Api.Dropin.Utils.PaymentMethodType> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath reference: path="/api/package[@name='com.braintreepayments.api.dropin.utils']/class[@name='PaymentMethodType']/field[@name='DINERS']"
		[Register ("DINERS")]
		public static global::Com.Braintreepayments.Api.Dropin.Utils.PaymentMethodType? Diners {
			get {
				const string __id = "DINERS.Lcom/braintreepayments/api/dropin/utils/PaymentMethodType;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<Com.Braintreepayments.Api.Dropin.Utils.PaymentMethodType> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath reference: path="/api/package[@name='com.braintreepayments.api.dropin.utils']/class[@name='PaymentMethodType']/field[@name='DISCOVER']"
		[Register ("DISCOVER")]
		public static global::Com.Braintreepayments.Api.Dropin.Utils.PaymentMethodType? Discover {
			get {
				const string __id = "DISCOVER.Lcom/braintreepayments/api/dropin/utils/PaymentMethodType;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<Com.Braintreepayments.Api.Dropin.Utils.PaymentMethodType> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath reference: path="/api/package[@name='com.braintreepayments.api.dropin.utils']/class[@name='PaymentMethodType']/field[@name='GOOGLE_PAYMENT']"
		[Register ("GOOGLE_PAYMENT")]
		public static global::Com.Braintreepayments.Api.Dropin.Utils.PaymentMethodType? GooglePayment {
			// The Java name is GOOGLE_PAYMENT, and ValueOf needs that exact spelling rather than
			// the managed name GooglePayment.
			get {
				const string __id = "GOOGLE_PAYMENT.Lcom/braintreepayments/api/dropin/utils/PaymentMethodType;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<Com.Braintreepayments.Api.Dropin.Utils.PaymentMethodType> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath reference: path="/api/package[@name='com.braintreepayments.api.dropin.utils']/class[@name='PaymentMethodType']/field[@name='HIPER']"
		[Register ("HIPER")]
		public static global::Com.Braintreepayments.Api.Dropin.Utils.PaymentMethodType? Hiper {
			// HIPER and HIPERCARD below are two separate Java constants, each read from its own
			// field.
			get {
				const string __id = "HIPER.Lcom/braintreepayments/api/dropin/utils/PaymentMethodType;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<Com.Braintreepayments.Api.Dropin.Utils.PaymentMethodType> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath reference: path="/api/package[@name='com.braintreepayments.api.dropin.utils']/class[@name='PaymentMethodType']/field[@name='HIPERCARD']"
		[Register ("HIPERCARD")]
		public static global::Com.Braintreepayments.Api.Dropin.Utils.PaymentMethodType? Hipercard {
			get {
				const string __id = "HIPERCARD.Lcom/braintreepayments/api/dropin/utils/PaymentMethodType;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<Com.Braintreepayments.Api.Dropin.Utils.PaymentMethodType> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath reference: path="/api/package[@name='com.braintreepayments.api.dropin.utils']/class[@name='PaymentMethodType']/field[@name='JCB']"
		[Register ("JCB")]
		public static global::Com.Braintreepayments.Api.Dropin.Utils.PaymentMethodType? Jcb {
			get {
				const string __id = "JCB.Lcom/braintreepayments/api/dropin/utils/PaymentMethodType;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<Com.Braintreepayments.Api.Dropin.Utils.PaymentMethodType> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath reference: path="/api/package[@name='com.braintreepayments.api.dropin.utils']/class[@name='PaymentMethodType']/field[@name='MAESTRO']"
		[Register ("MAESTRO")]
		public static global::Com.Braintreepayments.Api.Dropin.Utils.PaymentMethodType? Maestro {
			get {
				const string __id = "MAESTRO.Lcom/braintreepayments/api/dropin/utils/PaymentMethodType;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<Com.Braintreepayments.Api.Dropin.Utils.PaymentMethodType> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath reference: path="/api/package[@name='com.braintreepayments.api.dropin.utils']/class[@name='PaymentMethodType']/field[@name='MASTERCARD']"
		[Register ("MASTERCARD")]
		public static global::Com.Braintreepayments.Api.Dropin.Utils.PaymentMethodType? Mastercard {
			get {
				const string __id = "MASTERCARD.Lcom/braintreepayments/api/dropin/utils/PaymentMethodType;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<Com.Braintreepayments.Api.Dropin.Utils.PaymentMethodType> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath reference: path="/api/package[@name='com.braintreepayments.api.dropin.utils']/class[@name='PaymentMethodType']/field[@name='PAYPAL']"
		[Register ("PAYPAL")]
		public static global::Com.Braintreepayments.Api.Dropin.Utils.PaymentMethodType? Paypal {
			get {
				const string __id = "PAYPAL.Lcom/braintreepayments/api/dropin/utils/PaymentMethodType;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<Com.Braintreepayments.Api.Dropin.Utils.PaymentMethodType> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath reference: path="/api/package[@name='com.braintreepayments.api.dropin.utils']/class[@name='PaymentMethodType']/field[@name='PAY_WITH_VENMO']"
		[Register ("PAY_WITH_VENMO")]
		public static global::Com.Braintreepayments.Api.Dropin.Utils.PaymentMethodType? PayWithVenmo {
			// ValueOf("PAY_WITH_VENMO") gives this constant; the managed spelling "PayWithVenmo"
			// does not match any Java name.
			get {
				const string __id = "PAY_WITH_VENMO.Lcom/braintreepayments/api/dropin/utils/PaymentMethodType;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<Com.Braintreepayments.Api.Dropin.Utils.PaymentMethodType> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath reference: path="/api/package[@name='com.braintreepayments.api.dropin.utils']/class[@name='PaymentMethodType']/field[@name='UNIONPAY']"
		[Register ("UNIONPAY")]
		public static global::Com.Braintreepayments.Api.Dropin.Utils.PaymentMethodType? Unionpay {
			get {
				const string __id = "UNIONPAY.Lcom/braintreepayments/api/dropin/utils/PaymentMethodType;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<Com.Braintreepayments.Api.Dropin.Utils.PaymentMethodType> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath reference: path="/api/package[@name='com.braintreepayments.api.dropin.utils']/class[@name='PaymentMethodType']/field[@name='UNKNOWN']"
		[Register ("UNKNOWN")]
		public static global::Com.Braintreepayments.Api.Dropin.Utils.PaymentMethodType? Unknown {
			// Read exactly like the other constants, so this is a real constant object and not a
			// null result.
			get {
				const string __id = "UNKNOWN.Lcom/braintreepayments/api/dropin/utils/PaymentMethodType;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<Com.Braintreepayments.Api.Dropin.Utils.PaymentMethodType> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath reference: path="/api/package[@name='com.braintreepayments.api.dropin.utils']/class[@name='PaymentMethodType']/field[@name='VISA']"
		[Register ("VISA")]
		public static global::Com.Braintreepayments.Api.Dropin.Utils.PaymentMethodType? Visa {
			get {
				const string __id = "VISA.Lcom/braintreepayments/api/dropin/utils/PaymentMethodType;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<Com.Braintreepayments.Api.Dropin.Utils.PaymentMethodType> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
		/// <summary>
		/// JNI class handle owned by _members; callers must not delete it.
		/// </summary>
		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// internal, so code outside this assembly cannot create new constants; instances only come
		/// from wrapping existing Java references.
		/// </summary>
		internal PaymentMethodType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
		// Metadata.xml XPath method reference: path="/api/package[@name='com.braintreepayments.api.dropin.utils']/class[@name='PaymentMethodType']/method[@name='getCanonicalName' and count(parameter)=0]"
		public unsafe string CanonicalName {
			[Register ("getCanonicalName", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getCanonicalName.()Ljava/lang/String;";
				// InvokeAbstractObjectMethod dispatches virtually on the Java object, so the
				// implementation of the constant's own Java class runs; GetString frees the
				// returned local string reference after conversion.
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.braintreepayments.api.dropin.utils']/class[@name='PaymentMethodType']/method[@name='getDrawable' and count(parameter)=0]"
		public unsafe int Drawable {
			[Register ("getDrawable", "()I", "")]
			get {
				const string __id = "getDrawable.()I";
				// The int comes back from Java unchanged, and nothing in this binding interprets
				// it.
				return _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.braintreepayments.api.dropin.utils']/class[@name='PaymentMethodType']/method[@name='getLocalizedName' and count(parameter)=0]"
		public unsafe int LocalizedName {
			[Register ("getLocalizedName", "()I", "")]
			get {
				const string __id = "getLocalizedName.()I";
				// Same direct int call as Drawable.
				return _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.braintreepayments.api.dropin.utils']/class[@name='PaymentMethodType']/method[@name='getVaultedDrawable' and count(parameter)=0]"
		public unsafe int VaultedDrawable {
			[Register ("getVaultedDrawable", "()I", "")]
			get {
				const string __id = "getVaultedDrawable.()I";
				// Same direct int call as Drawable and LocalizedName.
				return _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.braintreepayments.api.dropin.utils']/class[@name='PaymentMethodType']/method[@name='forType' and count(parameter)=1 and parameter[1][@type='com.braintreepayments.api.models.PaymentMethodNonce']]"
		[Register ("forType", "(Lcom/braintreepayments/api/models/PaymentMethodNonce;)Lcom/braintreepayments/api/dropin/utils/PaymentMethodType;", "")]
		public static unsafe global::Com.Braintreepayments.Api.Dropin.Utils.PaymentMethodType? ForType (global::Com.Braintreepayments.Api.Models.PaymentMethodNonce? paymentMethodNonce)
		{
			// There are two ForType overloads, so a bare null literal matches both and needs a
			// cast to pick one.
			var __args = stackalloc JniArgumentValue [1];
			// A null nonce goes to Java as a null reference.
			__args [0] = new JniArgumentValue ((paymentMethodNonce == null) ? IntPtr.Zero : ((global::Java.Lang.Object) paymentMethodNonce).Handle);
			var __rm = _members.StaticMethods.InvokeObjectMethod ("forType.(Lcom/braintreepayments/api/models/PaymentMethodNonce;)Lcom/braintreepayments/api/dropin/utils/PaymentMethodType;", __args);
			// The result is wrapped, taking over the local reference, before KeepAlive, and a zero
			// handle becomes null.
			var __r = global::Java.Lang.Object.GetObject<Com.Braintreepayments.Api.Dropin.Utils.PaymentMethodType> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			// Keeps the nonce wrapper reachable until after the call, so its handle stays valid
			// the whole time.
			global::System.GC.KeepAlive (paymentMethodNonce);
			return __r;
		}
		// Metadata.xml XPath method reference: path="/api/package[@name='com.braintreepayments.api.dropin.utils']/class[@name='PaymentMethodType']/method[@name='forType' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("forType", "(Ljava/lang/String;)Lcom/braintreepayments/api/dropin/utils/PaymentMethodType;", "")]
		public static unsafe global::Com.Braintreepayments.Api.Dropin.Utils.PaymentMethodType? ForType (string? paymentMethodType)
		{
			// Local string reference made for this call; the finally block deletes it even if Java
			// throws.
			IntPtr native_paymentMethodType = JNIEnv.NewString (paymentMethodType);
			try {
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_paymentMethodType);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("forType.(Ljava/lang/String;)Lcom/braintreepayments/api/dropin/utils/PaymentMethodType;", __args);
				// The wrapper takes over the returned constant's reference, and a zero handle
				// becomes null.
				return global::Java.Lang.Object.GetObject<Com.Braintreepayments.Api.Dropin.Utils.PaymentMethodType> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_paymentMethodType);
			}
		}
		// Metadata.xml XPath method reference: path="/api/package[@name='com.braintreepayments.api.dropin.utils']/class[@name='PaymentMethodType']/method[@name='getCardsTypes' and count(parameter)=1 and parameter[1][@type='java.util.Set&lt;java.lang.String&gt;']]"
		[Register ("getCardsTypes", "(Ljava/util/Set;)[Lcom/braintreepayments/cardform/utils/CardType;", "")]
		public static unsafe global::Com.Braintreepayments.Cardform.Utils.CardType[]? GetCardsTypes (global::System.Collections.Generic.ICollection<string?>? supportedCardTypes)
		{
			// The managed collection is turned into a local reference to a java.util.Set, because
			// the Java method takes a Set.
			IntPtr native_supportedCardTypes = global::Android.Runtime.JavaSet<string?>.ToLocalJniHandle (supportedCardTypes);
			try {
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_supportedCardTypes);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("getCardsTypes.(Ljava/util/Set;)[Lcom/braintreepayments/cardform/utils/CardType;", __args);
				// GetArray builds a managed CardType array from the returned Java array and takes
				// over that array's local reference.
				return (global::Com.Braintreepayments.Cardform.Utils.CardType[]?) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Braintreepayments.Cardform.Utils.CardType));
			} finally {
				// The Set reference is deleted whatever the outcome, and the managed collection is
				// kept alive until after the call.
				JNIEnv.DeleteLocalRef (native_supportedCardTypes);
				global::System.GC.KeepAlive (supportedCardTypes);
			}
		}
		// Metadata.xml XPath method reference: path="/api/package[@name='com.braintreepayments.api.dropin.utils']/class[@name='PaymentMethodType']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("valueOf", "(Ljava/lang/String;)Lcom/braintreepayments/api/dropin/utils/PaymentMethodType;", "")]
		public static unsafe global::Com.Braintreepayments.Api.Dropin.Utils.PaymentMethodType? ValueOf (string? name)
		{
			// Java's Enum.valueOf matches the exact constant name, so ValueOf("VISA") gives the
			// same constant as Visa, while "Visa" fails with Java's IllegalArgumentException.
			IntPtr native_name = JNIEnv.NewString (name);
			try {
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_name);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/braintreepayments/api/dropin/utils/PaymentMethodType;", __args);
				return global::Java.Lang.Object.GetObject<Com.Braintreepayments.Api.Dropin.Utils.PaymentMethodType> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// The name string reference is freed even when valueOf throws.
				JNIEnv.DeleteLocalRef (native_name);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.braintreepayments.api.dropin.utils']/class[@name='PaymentMethodType']/method[@name='values' and count(parameter)=0]"
		[Register ("values", "()[Lcom/braintreepayments/api/dropin/utils/PaymentMethodType;", "")]
		public static unsafe global::Com.Braintreepayments.Api.Dropin.Utils.PaymentMethodType[] Values ()
		{
			// values() returns a new Java array in Java declaration order, which need not match
			// the order of the properties here.
			const string __id = "values.()[Lcom/braintreepayments/api/dropin/utils/PaymentMethodType;";
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
			// GetArray turns that array into a managed array of wrappers and takes over its local
			// reference.
			return (global::Com.Braintreepayments.Api.Dropin.Utils.PaymentMethodType[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Braintreepayments.Api.Dropin.Utils.PaymentMethodType));
		}

		/// <summary>
		/// Must name the same Java class as the Register attribute, or every field and method
		/// lookup above fails.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/braintreepayments/api/dropin/utils/PaymentMethodType", typeof (PaymentMethodType));
	}
}
