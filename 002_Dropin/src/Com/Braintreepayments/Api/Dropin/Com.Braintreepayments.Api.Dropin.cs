/*
 * Exposes the Java DropInResult class and its nested DropInResultListener interface to managed
 * code over JNI. Managed calls go out through the static _members table, which finds each Java
 * member by a "name.signature" string and invokes it on this object's handle. Calls from Java come
 * back in through the static n_* methods. The runtime reaches them through the handler names in
 * each Register attribute, and each one finds the managed peer and forwards to the virtual managed
 * member. Local references returned from Java are taken over by the receiving wrapper or string
 * conversion, and managed arguments are kept alive until each JNI call has finished.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Braintreepayments.Api.Dropin
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.braintreepayments.api.dropin']/class[@name='DropInResult']"
	[global::Android.Runtime.Register ("com/braintreepayments/api/dropin/DropInResult", DoNotGenerateAcw=true)]
	public class DropInResult : global::Java.Lang.Object, global::Android.OS.IParcelable {

		// Metadata.xml XPath field reference: path="/api/package[@name='com.braintreepayments.api.dropin']/class[@name='DropInResult']/field[@name='EXTRA_DROP_IN_RESULT']"
		[Register ("EXTRA_DROP_IN_RESULT")]
		public const string ExtraDropInResult = "com.braintreepayments.api.dropin.EXTRA_DROP_IN_RESULT";

		// Metadata.xml XPath method reference: path="/api/package[@name='com.braintreepayments.api.dropin']/class[@name='DropInResult']/field[@name='CREATOR']"
		[Register ("CREATOR")]
		public static global::Android.OS.IParcelableCreator? Creator {
			// The static CREATOR field is read through JNI on every access, with nothing cached in
			// managed code; TransferLocalRef hands the returned local reference to the wrapper, so
			// this getter does not delete it.
			get {
				const string __id = "CREATOR.Landroid/os/Parcelable$Creator;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<Android.OS.IParcelableCreator> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}
		/// <summary>
		/// JNI class handle for DropInResult, owned by _members rather than created here, so
		/// callers must not delete it.
		/// </summary>
		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Every instance and static call in this class resolves its Java member through this one
		/// shared table.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType report to the Java.Lang.Object base which Java class
		/// and managed type this binding covers.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java object that already exists; transfer says whether this wrapper takes over
		/// the reference in javaReference or only borrows it.
		/// </summary>
		protected DropInResult (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.braintreepayments.api.dropin']/class[@name='DropInResult']/constructor[@name='DropInResult' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe DropInResult () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero handle means the base constructor already bound this wrapper to a Java
			// object, so creating a second Java instance here would leave one of them orphaned.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// The runtime type is passed rather than typeof(DropInResult), so a managed
				// subclass is created with its own Java class; SetHandle sits between the start
				// and finish calls so the wrapper already holds the new handle when creation
				// completes.
				var __r = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.braintreepayments.api.dropin']/class[@name='DropInResult']/constructor[@name='DropInResult' and count(parameter)=1 and parameter[1][@type='android.os.Parcel']]"
		[Register (".ctor", "(Landroid/os/Parcel;)V", "")]
		protected unsafe DropInResult (global::Android.OS.Parcel? @in) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Same early return as the no-argument constructor when the wrapper is already bound.
			if (Handle != IntPtr.Zero)
				return;

			try {
				var __args = stackalloc JniArgumentValue [1];
				// A null parcel goes to Java as a null reference (IntPtr.Zero).
				__args [0] = new JniArgumentValue (((@in is null) ? IntPtr.Zero : ((global::Java.Lang.Object) @in).Handle));
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/os/Parcel;)V", ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/os/Parcel;)V", this, __args);
			} finally {
				// Keeps the Parcel wrapper reachable until the JNI call has returned, so its
				// handle stays valid for the whole call.
				global::System.GC.KeepAlive (@in);
			}
		}

#pragma warning disable 0169

		/// <summary>
		/// Delegate for Java-to-managed getDeviceData calls; it is built on the first request and
		/// reused after that.
		/// </summary>
		static Delegate? cb_getDeviceData;
#pragma warning restore 0169

		/// <summary>
		/// This method is named in the Register attribute on DeviceData, so the runtime can route
		/// Java calls to getDeviceData on a managed subclass to n_GetDeviceData.
		/// </summary>
		static Delegate GetGetDeviceDataHandler ()
		{
			if (cb_getDeviceData == null)
				cb_getDeviceData = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetDeviceData));
			return cb_getDeviceData;
		}

		/// <summary>
		/// The managed peer is looked up with DoNotTransfer because Java still owns native__this;
		/// its DeviceData, which may be an override, goes back to Java as a new Java string.
		/// </summary>
		static IntPtr n_GetDeviceData (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.NewString (global::Java.Lang.Object.GetObject<Com.Braintreepayments.Api.Dropin.DropInResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.DeviceData);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.braintreepayments.api.dropin']/class[@name='DropInResult']/method[@name='getDeviceData' and count(parameter)=0]"
		public virtual unsafe string DeviceData {
			[Register ("getDeviceData", "()Ljava/lang/String;", "GetGetDeviceDataHandler")]
			get {
				const string __id = "getDeviceData.()Ljava/lang/String;";
				// Dispatch is virtual on the Java side, so a Java subclass's getDeviceData runs;
				// GetString frees the returned local string reference once it has been converted.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

#pragma warning disable 0169
		static Delegate? cb_getPaymentMethodNonce;
#pragma warning restore 0169

		static Delegate GetGetPaymentMethodNonceHandler ()
		{
			if (cb_getPaymentMethodNonce == null)
				cb_getPaymentMethodNonce = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetPaymentMethodNonce));
			return cb_getPaymentMethodNonce;
		}

		/// <summary>
		/// Runs when Java calls getPaymentMethodNonce on a managed subclass; the peer is borrowed,
		/// as in n_GetDeviceData.
		/// </summary>
		static IntPtr n_GetPaymentMethodNonce (IntPtr jnienv, IntPtr native__this)
		{
			// ToLocalJniHandle gives Java a fresh local reference to the nonce's Java object, or a
			// null reference when the property is null.
			return JNIEnv.ToLocalJniHandle (global::Java.Lang.Object.GetObject<Com.Braintreepayments.Api.Dropin.DropInResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.PaymentMethodNonce);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.braintreepayments.api.dropin']/class[@name='DropInResult']/method[@name='getPaymentMethodNonce' and count(parameter)=0]"
		public virtual unsafe global::Com.Braintreepayments.Api.Models.PaymentMethodNonce? PaymentMethodNonce {
			[Register ("getPaymentMethodNonce", "()Lcom/braintreepayments/api/models/PaymentMethodNonce;", "GetGetPaymentMethodNonceHandler")]
			get {
				const string __id = "getPaymentMethodNonce.()Lcom/braintreepayments/api/models/PaymentMethodNonce;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// A zero handle from Java becomes a null managed value; otherwise the wrapper
				// takes over the local reference.
				return global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Models.PaymentMethodNonce> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

#pragma warning disable 0169
		static Delegate? cb_getPaymentMethodType;
#pragma warning restore 0169

		static Delegate GetGetPaymentMethodTypeHandler ()
		{
			if (cb_getPaymentMethodType == null)
				cb_getPaymentMethodType = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetPaymentMethodType));
			return cb_getPaymentMethodType;
		}

		static IntPtr n_GetPaymentMethodType (IntPtr jnienv, IntPtr native__this)
		{
			// Same path as n_GetPaymentMethodNonce, for the PaymentMethodType value.
			return JNIEnv.ToLocalJniHandle (global::Java.Lang.Object.GetObject<Com.Braintreepayments.Api.Dropin.DropInResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.PaymentMethodType);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.braintreepayments.api.dropin']/class[@name='DropInResult']/method[@name='getPaymentMethodType' and count(parameter)=0]"
		public virtual unsafe global::Com.Braintreepayments.Api.Dropin.Utils.PaymentMethodType? PaymentMethodType {
			[Register ("getPaymentMethodType", "()Lcom/braintreepayments/api/dropin/utils/PaymentMethodType;", "GetGetPaymentMethodTypeHandler")]
			get {
				const string __id = "getPaymentMethodType.()Lcom/braintreepayments/api/dropin/utils/PaymentMethodType;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.Utils.PaymentMethodType> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

#pragma warning disable 0169
		static Delegate? cb_describeContents;
#pragma warning restore 0169

		static Delegate GetDescribeContentsHandler ()
		{
			if (cb_describeContents == null)
				cb_describeContents = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_I (n_DescribeContents));
			return cb_describeContents;
		}

		static int n_DescribeContents (IntPtr jnienv, IntPtr native__this)
		{
			// The int goes straight back to Java; a primitive needs no reference handling.
			return global::Java.Lang.Object.GetObject<Com.Braintreepayments.Api.Dropin.DropInResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.DescribeContents ();
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.braintreepayments.api.dropin']/class[@name='DropInResult']/method[@name='describeContents' and count(parameter)=0]"
		[Register ("describeContents", "()I", "GetDescribeContentsHandler")]
		public virtual unsafe int DescribeContents ()
		{
			const string __id = "describeContents.()I";
			return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.braintreepayments.api.dropin']/class[@name='DropInResult']/method[@name='fetchDropInResult' and count(parameter)=3 and parameter[1][@type='androidx.appcompat.app.AppCompatActivity'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='com.braintreepayments.api.dropin.DropInResult.DropInResultListener']]"
		[Register ("fetchDropInResult", "(Landroidx/appcompat/app/AppCompatActivity;Ljava/lang/String;Lcom/braintreepayments/api/dropin/DropInResult$DropInResultListener;)V", "")]
		public static unsafe void FetchDropInResult (global::AndroidX.AppCompat.App.AppCompatActivity? activity, string? clientToken, global::Com.Braintreepayments.Api.Dropin.DropInResult.IDropInResultListener? listener)
		{
			// The token becomes a Java string local reference, and the finally block deletes it
			// whether or not the Java call throws.
			IntPtr native_clientToken = JNIEnv.NewString (clientToken);
			try {
				var __args = stackalloc JniArgumentValue [3];
				// A null activity or listener goes to Java as a null reference.
				__args [0] = new JniArgumentValue (((activity is null) ? IntPtr.Zero : ((global::Java.Lang.Object) activity).Handle));
				__args [1] = new JniArgumentValue (native_clientToken);
				// A managed listener is passed by its Java handle; any Java calls to its onResult
				// or onError reach the managed implementation through the handlers named on
				// IDropInResultListener.
				__args [2] = new JniArgumentValue (((listener is null) ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle));
				_members.StaticMethods.InvokeVoidMethod ("fetchDropInResult.(Landroidx/appcompat/app/AppCompatActivity;Ljava/lang/String;Lcom/braintreepayments/api/dropin/DropInResult$DropInResultListener;)V", __args);
			} finally {
				// The token reference is freed here, and the activity and listener are kept alive
				// until after the call so their handles stay valid.
				JNIEnv.DeleteLocalRef (native_clientToken);
				global::System.GC.KeepAlive (activity);
				global::System.GC.KeepAlive (listener);
			}
		}

#pragma warning disable 0169
		static Delegate? cb_writeToParcel_Landroid_os_Parcel_I;
#pragma warning restore 0169

		static Delegate GetWriteToParcel_Landroid_os_Parcel_IHandler ()
		{
			if (cb_writeToParcel_Landroid_os_Parcel_I == null)
				cb_writeToParcel_Landroid_os_Parcel_I = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPLI_V (n_WriteToParcel_Landroid_os_Parcel_I));
			return cb_writeToParcel_Landroid_os_Parcel_I;
		}

		static void n_WriteToParcel_Landroid_os_Parcel_I (IntPtr jnienv, IntPtr native__this, IntPtr native_dest, int native_flags)
		{
			// Both the peer and the Parcel are borrowed (DoNotTransfer), so neither reference is
			// deleted by the wrappers here.
			global::Com.Braintreepayments.Api.Dropin.DropInResult __this = global::Java.Lang.Object.GetObject<Com.Braintreepayments.Api.Dropin.DropInResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Android.OS.Parcel? dest = global::Java.Lang.Object.GetObject<Android.OS.Parcel> (native_dest, JniHandleOwnership.DoNotTransfer);
			// A plain cast keeps every bit of native_flags, including values with no named enum
			// member.
			global::Android.OS.ParcelableWriteFlags flags = (global::Android.OS.ParcelableWriteFlags) native_flags;
			// Forwards to the virtual WriteToParcel, so a managed override runs when Java writes
			// this object to a parcel.
			__this.WriteToParcel (dest, flags);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.braintreepayments.api.dropin']/class[@name='DropInResult']/method[@name='writeToParcel' and count(parameter)=2 and parameter[1][@type='android.os.Parcel'] and parameter[2][@type='int']]"
		[Register ("writeToParcel", "(Landroid/os/Parcel;I)V", "GetWriteToParcel_Landroid_os_Parcel_IHandler")]
		public virtual unsafe void WriteToParcel (global::Android.OS.Parcel? dest, [global::Android.Runtime.GeneratedEnum] global::Android.OS.ParcelableWriteFlags flags)
		{
			const string __id = "writeToParcel.(Landroid/os/Parcel;I)V";
			var __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (((dest is null) ? IntPtr.Zero : ((global::Java.Lang.Object) dest).Handle));
			// The flags enum goes back to Java as its plain int value.
			__args [1] = new JniArgumentValue ((int) flags);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			// KeepAlive after the call keeps the Parcel's handle valid for the whole invocation.
			global::System.GC.KeepAlive (dest);
		}

		/// <summary>
		/// Its Java class string must match the Register name on the class for member lookups to
		/// resolve.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/braintreepayments/api/dropin/DropInResult", typeof (DropInResult));

		/// <summary>
		/// Wraps a Java object that implements DropInResultListener but has no managed peer, and
		/// forwards each interface call to Java through method IDs cached on this instance.
		/// </summary>
		[global::Android.Runtime.Register ("com/braintreepayments/api/dropin/DropInResult$DropInResultListener", DoNotGenerateAcw=true)]
		internal class IDropInResultListenerInvoker : global::Java.Lang.Object, IDropInResultListener {

			/// <summary>
			/// Global reference to the wrapped object's concrete Java class rather than to the
			/// interface; method IDs are looked up against it, and it is released in Dispose.
			/// </summary>
			IntPtr class_ref;

			/// <summary>
			/// The interface class itself, used by Validate to check that a handle implements the
			/// listener.
			/// </summary>
			static IntPtr java_class_ref {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// new hides the inherited GetObject so callers get the result typed as the listener
			/// interface.
			/// </summary>
			public static new IDropInResultListener? GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<IDropInResultListener> (handle, transfer);
			}

			/// <summary>
			/// Runs as the argument to the base constructor, so a handle of the wrong type throws
			/// InvalidCastException before any wrapper state is set.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.braintreepayments.api.dropin.DropInResult.DropInResultListener"));
				return handle;
			}

			protected override void Dispose (bool disposing)
			{
				// The class reference is deleted before the base disposes the object, and is
				// zeroed so that a second Dispose does not delete it again.
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			public IDropInResultListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				// GetObjectClass returns a local reference that is only valid in the current
				// native frame, so it is promoted to a global reference for the invoker's lifetime
				// and the local copy is deleted.
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				this.class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

#pragma warning disable 0169
			static Delegate? cb_onError_Ljava_lang_Exception_;
#pragma warning restore 0169

			/// <summary>
			/// Method ID for onError, looked up on the first OnError call and reused; it stays
			/// valid while class_ref keeps the class loaded.
			/// </summary>
			IntPtr id_onError_Ljava_lang_Exception_;

			static Delegate GetOnError_Ljava_lang_Exception_Handler ()
			{
				if (cb_onError_Ljava_lang_Exception_ == null)
					cb_onError_Ljava_lang_Exception_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_OnError_Ljava_lang_Exception_));
				return cb_onError_Ljava_lang_Exception_;
			}

			/// <summary>
			/// Reached when Java calls onError on a managed implementation; both references are
			/// borrowed, their managed peers are found, and the call is forwarded.
			/// </summary>
			static void n_OnError_Ljava_lang_Exception_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Braintreepayments.Api.Dropin.DropInResult.IDropInResultListener? __this = global::Java.Lang.Object.GetObject<Com.Braintreepayments.Api.Dropin.DropInResult.IDropInResultListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				global::Java.Lang.Exception? p0 = global::Java.Lang.Object.GetObject<Java.Lang.Exception> (native_p0, JniHandleOwnership.DoNotTransfer)!;
				__this.OnError (p0);
			}
#pragma warning disable 0169
			static Delegate? cb_onResult_Lcom_braintreepayments_api_dropin_DropInResult_;
#pragma warning restore 0169

			/// <summary>
			/// Method ID for onResult, cached in the same way as the onError ID.
			/// </summary>
			IntPtr id_onResult_Lcom_braintreepayments_api_dropin_DropInResult_;

			static Delegate GetOnResult_Lcom_braintreepayments_api_dropin_DropInResult_Handler ()
			{
				if (cb_onResult_Lcom_braintreepayments_api_dropin_DropInResult_ == null)
					cb_onResult_Lcom_braintreepayments_api_dropin_DropInResult_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_OnResult_Lcom_braintreepayments_api_dropin_DropInResult_));
				return cb_onResult_Lcom_braintreepayments_api_dropin_DropInResult_;
			}

			static void n_OnResult_Lcom_braintreepayments_api_dropin_DropInResult_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Braintreepayments.Api.Dropin.DropInResult.IDropInResultListener? __this = global::Java.Lang.Object.GetObject<Com.Braintreepayments.Api.Dropin.DropInResult.IDropInResultListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				global::Com.Braintreepayments.Api.Dropin.DropInResult? p0 = global::Java.Lang.Object.GetObject<Com.Braintreepayments.Api.Dropin.DropInResult> (native_p0, JniHandleOwnership.DoNotTransfer)!;
				// The DropInResult handed to OnResult wraps Java's reference without taking it
				// over.
				__this.OnResult (p0);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.braintreepayments.api.dropin']/class[@name='DropInResult.DropInResultListener']/method[@name='onError' and count(parameter)=1 and parameter[1][@type='java.lang.Exception']]"
			[Register ("onError", "(Ljava/lang/Exception;)V", "GetOnError_Ljava_lang_Exception_Handler:Com.Braintreepayments.Api.Dropin.DropInResult/IDropInResultListenerInvoker, Naxam.BraintreeDropIn.Droid")]
			public unsafe void OnError (global::Java.Lang.Exception? p0)
			{
				// The method is resolved on the object's concrete class on first use; later calls
				// reuse the stored ID.
				if (id_onError_Ljava_lang_Exception_ == IntPtr.Zero)
					id_onError_Ljava_lang_Exception_ = JNIEnv.GetMethodID (class_ref, "onError", "(Ljava/lang/Exception;)V");
				JValue* __args = stackalloc JValue [1];
				// The JValue carries p0's handle, or a null reference when p0 is null.
				__args [0] = new JValue (p0);
				JNIEnv.CallVoidMethod ( Handle, id_onError_Ljava_lang_Exception_, __args);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.braintreepayments.api.dropin']/class[@name='DropInResult.DropInResultListener']/method[@name='onResult' and count(parameter)=1 and parameter[1][@type='com.braintreepayments.api.dropin.DropInResult']]"
			[Register ("onResult", "(Lcom/braintreepayments/api/dropin/DropInResult;)V", "GetOnResult_Lcom_braintreepayments_api_dropin_DropInResult_Handler:Com.Braintreepayments.Api.Dropin.DropInResult/IDropInResultListenerInvoker, Naxam.BraintreeDropIn.Droid")]
			public unsafe void OnResult (global::Com.Braintreepayments.Api.Dropin.DropInResult? p0)
			{
				if (id_onResult_Lcom_braintreepayments_api_dropin_DropInResult_ == IntPtr.Zero)
					id_onResult_Lcom_braintreepayments_api_dropin_DropInResult_ = JNIEnv.GetMethodID (class_ref, "onResult", "(Lcom/braintreepayments/api/dropin/DropInResult;)V");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				JNIEnv.CallVoidMethod ( Handle, id_onResult_Lcom_braintreepayments_api_dropin_DropInResult_, __args);
			}

			/// <summary>
			/// Peer table for the interface class, separate from the outer class's _members.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/braintreepayments/api/dropin/DropInResult$DropInResultListener", typeof (IDropInResultListenerInvoker));
		}

		// Metadata.xml XPath interface reference: path="/api/package[@name='com.braintreepayments.api.dropin']/interface[@name='DropInResult.DropInResultListener']"
		[Register ("com/braintreepayments/api/dropin/DropInResult$DropInResultListener", "", "Com.Braintreepayments.Api.Dropin.DropInResult/IDropInResultListenerInvoker")]
		public interface IDropInResultListener : IJavaObject, IDisposable, IJavaPeerable
		{
			// Metadata.xml XPath method reference: path="/api/package[@name='com.braintreepayments.api.dropin']/interface[@name='DropInResult.DropInResultListener']/method[@name='onError' and count(parameter)=1 and parameter[1][@type='java.lang.Exception']]"
			[Register ("onError", "(Ljava/lang/Exception;)V", "GetOnError_Ljava_lang_Exception_Handler:Com.Braintreepayments.Api.Dropin.DropInResult/IDropInResultListenerInvoker, Naxam.BraintreeDropIn.Droid")]
			void OnError (global::Java.Lang.Exception? p0);

			// Metadata.xml XPath method reference: path="/api/package[@name='com.braintreepayments.api.dropin']/interface[@name='DropInResult.DropInResultListener']/method[@name='onResult' and count(parameter)=1 and parameter[1][@type='com.braintreepayments.api.dropin.DropInResult']]"
			[Register ("onResult", "(Lcom/braintreepayments/api/dropin/DropInResult;)V", "GetOnResult_Lcom_braintreepayments_api_dropin_DropInResult_Handler:Com.Braintreepayments.Api.Dropin.DropInResult/IDropInResultListenerInvoker, Naxam.BraintreeDropIn.Droid")]
			void OnResult (global::Com.Braintreepayments.Api.Dropin.DropInResult? p0);

		}
	}
}
