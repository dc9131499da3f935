/*
 * Wraps a Java request object so managed code can configure it through JNI: each property or
 * method builds a "name.descriptor" id, looks the Java member up in the shared static _members
 * table, invokes it virtually on this object's Java peer, and converts arguments and results
 * between managed and JNI values. Each public virtual member also has a lazily created static
 * delegate and a static n_ callback, so that when Java calls that method on a managed subclass the
 * call is routed back into the C# virtual member. A caller creates an instance, chains the
 * setter-style methods (each returns a DropInRequest wrapper) and then calls GetIntent. Parcel
 * support comes from the IParcelable members: Creator, DescribeContents, WriteToParcel and the
 * Parcel constructor.
 */
using Android.Runtime;
using System;
using Java.Interop;

namespace Com.Braintreepayments.Api.Dropin
{
    // <summary>
    // <para>Use this class to configure the appearance and behavior of the DropIn. Instantiate and set properties, then pass it to <c>DropInRequest.getIntent</c>.</para>
    // </summary>
    // <java-name>
    // com/braintreepayments/api/dropin/DropInRequest
    // </java-name>
    [global::Android.Runtime.Register("com/braintreepayments/api/dropin/DropInRequest", DoNotGenerateAcw = true)]
    public class DropInRequest : global::Java.Lang.Object, global::Android.OS.IParcelable
    {
        /// <summary>
        /// Exposes the Java class's static CREATOR field, which lets the platform rebuild instances
        /// of this class from a Parcel.
        /// </summary>
        [Register("CREATOR")]
        public static global::Android.OS.IParcelableCreator Creator {
            get {
                // The field is read through the id "CREATOR" plus its JNI type descriptor;
                // TransferLocalRef hands the returned local reference to the wrapper, which then
                // owns and releases it.
                return global::Java.Lang.Object.GetObject<global::Android.OS.IParcelableCreator>(_members.StaticFields.GetObjectValue("CREATOR.Landroid/os/Parcelable$Creator;").Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        /// <summary>
        /// Returns the JNI handle of the bound Java class taken from _members; `new` hides the base
        /// class member of the same name so lookups made through this type use this class.
        /// </summary>
        internal static new IntPtr class_ref {
            get {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        /// <summary>
        /// Returning _members makes the base Java.Lang.Object machinery resolve fields and methods
        /// against this class's table rather than the base table.
        /// </summary>
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get {
                return _members;
            }
        }

        /// <summary>
        /// Reports the same class handle as class_ref, so the base class can tell which Java class
        /// this binding stands for.
        /// </summary>
        protected override IntPtr ThresholdClass {
            get {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        /// <summary>
        /// Reports DropInRequest's managed type, the managed counterpart of the class handle above.
        /// </summary>
        protected override global::System.Type ThresholdType {
            get {
                return _members.ManagedPeerType;
            }
        }

        /// <summary>
        /// Wraps an already existing Java object; `transfer` says whether this wrapper takes
        /// ownership of `javaReference` or only borrows it. No Java object is created here.
        /// </summary>
        protected DropInRequest(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        // <summary>
        // <para>Creates a new DropInRequest instance.</para>
        // </summary>
        // <java-name>
        // DropInRequest
        // </java-name>
        [Register(".ctor", "()V", "")]
        public unsafe DropInRequest() : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A non-zero handle means a Java object is already bound to this peer, so creating
            // another would leave it unreferenced; only an unbound peer goes on to construct.
            if (Handle != IntPtr.Zero)
                return;

            // "()V" is the JNI descriptor of a constructor that takes no arguments and returns
            // nothing.
            const string __id = "()V";
            // Passes the runtime type rather than DropInRequest itself, so the instance created
            // matches the managed type actually being constructed; null means there are no
            // constructor arguments.
            var __r = _members.InstanceMethods.StartCreateInstance(__id, ((object)this).GetType(), null);
            // Binds the new Java object to this peer; TransferLocalRef lets the wrapper take over
            // the local reference instead of leaving it to leak.
            SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
            // Completes the two-step creation begun above; it comes after SetHandle so the
            // finishing step works on a peer that already has its handle.
            _members.InstanceMethods.FinishCreateInstance(__id, this, null);
        }

        // <summary>
        // <java-name>
        // com/braintreepayments/api/dropin/DropInRequest
        // </java-name>
        // </summary>
        [Register(".ctor", "(Landroid/os/Parcel;)V", "")]
        protected unsafe DropInRequest(global::Android.OS.Parcel @in) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // Same guard as the default constructor: an already bound peer must not create a
            // second Java object.
            if (Handle != IntPtr.Zero)
                return;

            // The descriptor names a single android.os.Parcel argument and a void return.
            const string __id = "(Landroid/os/Parcel;)V";
            // One stack slot holds the only argument; stack memory is valid only for the duration
            // of this constructor.
            var __dataArgs = stackalloc JniArgumentValue[1];
            // A null parcel is passed to Java as a null reference instead of dereferencing a
            // missing handle.
            __dataArgs[0] = new JniArgumentValue((@in == null) ? IntPtr.Zero : ((global::Java.Lang.Object)@in).Handle);
            var __r = _members.InstanceMethods.StartCreateInstance(__id, ((object)this).GetType(), __dataArgs);
            SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
            // The same argument block is passed to both creation steps so they agree on which
            // constructor overload is meant.
            _members.InstanceMethods.FinishCreateInstance(__id, this, __dataArgs);
            // Keeps the Parcel wrapper reachable until the JNI calls above have finished, so its
            // handle cannot be released while Java is still reading it.
            GC.KeepAlive(@in);
        }

        /// <summary>
        /// Cached callback delegate for getAuthorization; stays null until the runtime first asks
        /// for the handler.
        /// </summary>
        static Delegate cb_getAuthorization;

        /// <summary>
        /// Named as the handler in the Register attribute; creates the delegate on first use and
        /// returns the cached one afterwards, so repeated registration reuses one delegate.
        /// </summary>
        static Delegate GetGetAuthorizationHandler()
        {
            if (cb_getAuthorization == null)
                cb_getAuthorization = JNINativeWrapper.CreateDelegate(new _JniMarshal_PP_L(n_GetAuthorization));
            return cb_getAuthorization;
        }

        /// <summary>
        /// Entry point when Java calls getAuthorization on a managed subclass: it finds the managed
        /// peer, reads the virtual Authorization property so a C# override supplies the value, and
        /// returns it to Java.
        /// </summary>
        static IntPtr n_GetAuthorization(IntPtr jnienv, IntPtr native__this)
        {
            // DoNotTransfer because the `this` reference belongs to the JNI caller; the wrapper
            // must only borrow it.
            var __this = global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // NewString creates a fresh Java string whose local reference becomes the JNI return
            // value, handed back to the Java caller.
            return global::Android.Runtime.JNIEnv.NewString(__this.Authorization);
        }

        // <summary>
        // <para>If authorization is set with either a Braintree<format type="html">&lt;a href="https://developer.paypal.com/braintree/docs/guides/authorization/overview"&gt;</format>Client Token Authorization<format type="html">&lt;/a&gt;</format> or a<format type="html">&lt;a href="https://developer.paypal.com/braintree/docs/start/hello-client#tokenization-key"&gt;</format>Tokenization Key<format type="html">&lt;/a&gt;</format>, it will be returned.</para>
        // </summary>
        // <java-name>
        // getAuthorization
        // </java-name>
        public virtual unsafe string Authorization {
            // Ties this getter to the Java method getAuthorization, its descriptor
            // "()Ljava/lang/String;" and the handler above that Java uses for overrides.
            [Register("getAuthorization", "()Ljava/lang/String;", "GetGetAuthorizationHandler")]
            get {
                // The id is the Java method name, a dot, then its JNI descriptor; _members uses
                // this whole string to look up and cache the method.
                const string __id = "getAuthorization.()Ljava/lang/String;";
                // A null argument pointer is correct because the Java method takes no parameters.
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                // Converts the returned Java string to a managed string and, via TransferLocalRef,
                // releases the local reference afterwards.
                return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        /// <summary>
        /// Cached delegate for getCardholderNameStatus, created on first request by the handler
        /// below.
        /// </summary>
        static Delegate cb_getCardholderNameStatus;

        static Delegate GetGetCardholderNameStatusHandler()
        {
            if (cb_getCardholderNameStatus == null)
                cb_getCardholderNameStatus = JNINativeWrapper.CreateDelegate(new _JniMarshal_PP_I(n_GetCardholderNameStatus));
            return cb_getCardholderNameStatus;
        }

        /// <summary>
        /// Returns the virtual CardholderNameStatus value unchanged; an int needs no reference
        /// handling on the way back to Java.
        /// </summary>
        static int n_GetCardholderNameStatus(IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.CardholderNameStatus;
        }

        // <summary>
        // <java-name>
        // getCardholderNameStatus
        // </java-name>
        // </summary>
        public virtual unsafe int CardholderNameStatus {
            // "()I" marks a no-argument method returning a Java int, which maps directly to a C#
            // int.
            [Register("getCardholderNameStatus", "()I", "GetGetCardholderNameStatusHandler")]
            get {
                const string __id = "getCardholderNameStatus.()I";
                // The int comes straight back from the JNI call; no wrapper or reference cleanup
                // is needed for primitive results.
                var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
                return __rm;
            }
        }

        /// <summary>
        /// Cached delegate for getDefaultVaultSetting.
        /// </summary>
        static Delegate cb_getDefaultVaultSetting;

        static Delegate GetGetDefaultVaultSettingHandler()
        {
            if (cb_getDefaultVaultSetting == null)
                cb_getDefaultVaultSetting = JNINativeWrapper.CreateDelegate(new _JniMarshal_PP_Z(n_GetDefaultVaultSetting));
            return cb_getDefaultVaultSetting;
        }

        /// <summary>
        /// Forwards Java's call to the virtual DefaultVaultSetting property so a managed override
        /// decides the value returned to Java.
        /// </summary>
        static bool n_GetDefaultVaultSetting(IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.DefaultVaultSetting;
        }

        // <summary>
        // <para>If Vault is enabled, this determines the default setting of the Vault checkbox.</para>
        // </summary>
        // <java-name>
        // getDefaultVaultSetting
        // </java-name>
        public virtual unsafe bool DefaultVaultSetting {
            // "()Z" is the JNI descriptor of a no-argument method returning boolean.
            [Register("getDefaultVaultSetting", "()Z", "GetGetDefaultVaultSettingHandler")]
            get {
                const string __id = "getDefaultVaultSetting.()Z";
                // InvokeVirtualBooleanMethod returns the Java boolean already converted to a C#
                // bool.
                var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
                return __rm;
            }
        }

        /// <summary>
        /// Cached delegate for getGooglePaymentRequest.
        /// </summary>
        static Delegate cb_getGooglePaymentRequest;

        static Delegate GetGetGooglePaymentRequestHandler()
        {
            if (cb_getGooglePaymentRequest == null)
                cb_getGooglePaymentRequest = JNINativeWrapper.CreateDelegate(new _JniMarshal_PP_L(n_GetGooglePaymentRequest));
            return cb_getGooglePaymentRequest;
        }

        /// <summary>
        /// Returns the managed property's object to Java as a Java reference.
        /// </summary>
        static IntPtr n_GetGooglePaymentRequest(IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // ToLocalJniHandle turns the managed wrapper into a new local reference suitable as a
            // JNI return value.
            return global::Android.Runtime.JNIEnv.ToLocalJniHandle(__this.GooglePaymentRequest);
        }

        // <summary>
        // <java-name>
        // getGooglePaymentRequest
        // </java-name>
        // </summary>
        public virtual unsafe global::Com.Braintreepayments.Api.Models.GooglePaymentRequest GooglePaymentRequest {
            // The descriptor's return type names the models class GooglePaymentRequest, matched by
            // the wrapper type this getter returns.
            [Register("getGooglePaymentRequest", "()Lcom/braintreepayments/api/models/GooglePaymentRequest;", "GetGetGooglePaymentRequestHandler")]
            get {
                const string __id = "getGooglePaymentRequest.()Lcom/braintreepayments/api/models/GooglePaymentRequest;";
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                // Wraps the returned Java object as a GooglePaymentRequest and takes ownership of
                // the local reference with TransferLocalRef.
                return global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Models.GooglePaymentRequest> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        /// <summary>
        /// Cached delegate for isCardEnabled.
        /// </summary>
        static Delegate cb_isCardEnabled;

        static Delegate GetIsCardEnabledHandler()
        {
            if (cb_isCardEnabled == null)
                cb_isCardEnabled = JNINativeWrapper.CreateDelegate(new _JniMarshal_PP_Z(n_IsCardEnabled));
            return cb_isCardEnabled;
        }

        /// <summary>
        /// Java-to-managed bridge for isCardEnabled; the bool result passes straight back as a JNI
        /// boolean.
        /// </summary>
        static bool n_IsCardEnabled(IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.IsCardEnabled;
        }

        // <summary>
        // <java-name>
        // isCardEnabled
        // </java-name>
        // </summary>
        public virtual unsafe bool IsCardEnabled {
            // Maps the Java boolean getter isCardEnabled onto this C# property.
            [Register("isCardEnabled", "()Z", "GetIsCardEnabledHandler")]
            get {
                const string __id = "isCardEnabled.()Z";
                // No arguments, so the argument pointer is null; the result is the value currently
                // held by the Java object.
                var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
                return __rm;
            }
        }

        /// <summary>
        /// Cached delegate for isGooglePaymentEnabled.
        /// </summary>
        static Delegate cb_isGooglePaymentEnabled;

        static Delegate GetIsGooglePaymentEnabledHandler()
        {
            if (cb_isGooglePaymentEnabled == null)
                cb_isGooglePaymentEnabled = JNINativeWrapper.CreateDelegate(new _JniMarshal_PP_Z(n_IsGooglePaymentEnabled));
            return cb_isGooglePaymentEnabled;
        }

        /// <summary>
        /// Lets a managed override of IsGooglePaymentEnabled answer calls coming from Java.
        /// </summary>
        static bool n_IsGooglePaymentEnabled(IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.IsGooglePaymentEnabled;
        }

        // <summary>
        // <java-name>
        // isGooglePaymentEnabled
        // </java-name>
        // </summary>
        public virtual unsafe bool IsGooglePaymentEnabled {
            // Binds the getter to isGooglePaymentEnabled with descriptor "()Z".
            [Register("isGooglePaymentEnabled", "()Z", "GetIsGooglePaymentEnabledHandler")]
            get {
                const string __id = "isGooglePaymentEnabled.()Z";
                // Reads the flag from the Java object; DisableGooglePayment is the setter-style
                // method in this class that relates to it.
                var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
                return __rm;
            }
        }

        /// <summary>
        /// Cached delegate for isPayPalEnabled.
        /// </summary>
        static Delegate cb_isPayPalEnabled;

        static Delegate GetIsPayPalEnabledHandler()
        {
            if (cb_isPayPalEnabled == null)
                cb_isPayPalEnabled = JNINativeWrapper.CreateDelegate(new _JniMarshal_PP_Z(n_IsPayPalEnabled));
            return cb_isPayPalEnabled;
        }

        /// <summary>
        /// Routes Java's isPayPalEnabled call to the virtual C# property.
        /// </summary>
        static bool n_IsPayPalEnabled(IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.IsPayPalEnabled;
        }

        // <summary>
        // <java-name>
        // isPayPalEnabled
        // </java-name>
        // </summary>
        public virtual unsafe bool IsPayPalEnabled {
            // Binds the getter to isPayPalEnabled; DisablePayPal is its counterpart method in this
            // class.
            [Register("isPayPalEnabled", "()Z", "GetIsPayPalEnabledHandler")]
            get {
                const string __id = "isPayPalEnabled.()Z";
                // The value comes back from the Java object directly as a bool.
                var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
                return __rm;
            }
        }

        /// <summary>
        /// Cached delegate for isSaveCardCheckBoxShown.
        /// </summary>
        static Delegate cb_isSaveCardCheckBoxShown;

        static Delegate GetIsSaveCardCheckBoxShownHandler()
        {
            if (cb_isSaveCardCheckBoxShown == null)
                cb_isSaveCardCheckBoxShown = JNINativeWrapper.CreateDelegate(new _JniMarshal_PP_Z(n_IsSaveCardCheckBoxShown));
            return cb_isSaveCardCheckBoxShown;
        }

        /// <summary>
        /// Returns the virtual IsSaveCardCheckBoxShown value to a Java caller.
        /// </summary>
        static bool n_IsSaveCardCheckBoxShown(IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.IsSaveCardCheckBoxShown;
        }

        // <summary>
        // <java-name>
        // isSaveCardCheckBoxShown
        // </java-name>
        // </summary>
        public virtual unsafe bool IsSaveCardCheckBoxShown {
            // Binds the getter to isSaveCardCheckBoxShown with descriptor "()Z".
            [Register("isSaveCardCheckBoxShown", "()Z", "GetIsSaveCardCheckBoxShownHandler")]
            get {
                const string __id = "isSaveCardCheckBoxShown.()Z";
                // A plain boolean query against the Java object; nothing is allocated or released
                // here.
                var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
                return __rm;
            }
        }

        /// <summary>
        /// Cached delegate for isVenmoEnabled.
        /// </summary>
        static Delegate cb_isVenmoEnabled;

        static Delegate GetIsVenmoEnabledHandler()
        {
            if (cb_isVenmoEnabled == null)
                cb_isVenmoEnabled = JNINativeWrapper.CreateDelegate(new _JniMarshal_PP_Z(n_IsVenmoEnabled));
            return cb_isVenmoEnabled;
        }

        /// <summary>
        /// Routes Java's isVenmoEnabled call to the virtual C# property.
        /// </summary>
        static bool n_IsVenmoEnabled(IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.IsVenmoEnabled;
        }

        // <summary>
        // <java-name>
        // isVenmoEnabled
        // </java-name>
        // </summary>
        public virtual unsafe bool IsVenmoEnabled {
            // Binds the getter to isVenmoEnabled; DisableVenmo is its counterpart method in this
            // class.
            [Register("isVenmoEnabled", "()Z", "GetIsVenmoEnabledHandler")]
            get {
                const string __id = "isVenmoEnabled.()Z";
                // The Java boolean result is returned as is.
                var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
                return __rm;
            }
        }

        /// <summary>
        /// Cached delegate for getPayPalRequest.
        /// </summary>
        static Delegate cb_getPayPalRequest;

        static Delegate GetGetPayPalRequestHandler()
        {
            if (cb_getPayPalRequest == null)
                cb_getPayPalRequest = JNINativeWrapper.CreateDelegate(new _JniMarshal_PP_L(n_GetPayPalRequest));
            return cb_getPayPalRequest;
        }

        /// <summary>
        /// Converts the managed PayPalRequest property result into a local JNI reference for the
        /// Java caller.
        /// </summary>
        static IntPtr n_GetPayPalRequest(IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return global::Android.Runtime.JNIEnv.ToLocalJniHandle(__this.PayPalRequest);
        }

        // <summary>
        // <java-name>
        // getPayPalRequest
        // </java-name>
        // </summary>
        public virtual unsafe global::Com.Braintreepayments.Api.Models.PayPalRequest PayPalRequest {
            // The descriptor's return type names the models PayPalRequest class, which the
            // PaypalRequest method further down accepts as its argument.
            [Register("getPayPalRequest", "()Lcom/braintreepayments/api/models/PayPalRequest;", "GetGetPayPalRequestHandler")]
            get {
                const string __id = "getPayPalRequest.()Lcom/braintreepayments/api/models/PayPalRequest;";
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                // Wraps the Java result as a PayPalRequest and takes ownership of its local
                // reference.
                return global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Models.PayPalRequest> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        /// <summary>
        /// Cached delegate for getThreeDSecureRequest.
        /// </summary>
        static Delegate cb_getThreeDSecureRequest;

        static Delegate GetGetThreeDSecureRequestHandler()
        {
            if (cb_getThreeDSecureRequest == null)
                cb_getThreeDSecureRequest = JNINativeWrapper.CreateDelegate(new _JniMarshal_PP_L(n_GetThreeDSecureRequest));
            return cb_getThreeDSecureRequest;
        }

        /// <summary>
        /// Hands the virtual ThreeDSecureRequest property result back to Java as a new local
        /// reference.
        /// </summary>
        static IntPtr n_GetThreeDSecureRequest(IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return global::Android.Runtime.JNIEnv.ToLocalJniHandle(__this.ThreeDSecureRequest);
        }

        // <summary>
        // <java-name>
        // getThreeDSecureRequest
        // </java-name>
        // </summary>
        public virtual unsafe global::Com.Braintreepayments.Api.Models.ThreeDSecureRequest ThreeDSecureRequest {
            // Binds this getter to getThreeDSecureRequest; InvokeThreeDSecureRequest is the method
            // in this class that passes an object of this type to Java.
            [Register("getThreeDSecureRequest", "()Lcom/braintreepayments/api/models/ThreeDSecureRequest;", "GetGetThreeDSecureRequestHandler")]
            get {
                const string __id = "getThreeDSecureRequest.()Lcom/braintreepayments/api/models/ThreeDSecureRequest;";
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                // Wraps the returned Java object as a ThreeDSecureRequest, owning its local
                // reference.
                return global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Models.ThreeDSecureRequest> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        /// <summary>
        /// Cached delegate for allowVaultCardOverride; the _Z suffix mirrors the single boolean
        /// parameter in the descriptor.
        /// </summary>
        static Delegate cb_allowVaultCardOverride_Z;

        static Delegate GetAllowVaultCardOverride_ZHandler()
        {
            if (cb_allowVaultCardOverride_Z == null)
                cb_allowVaultCardOverride_Z = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPZ_L(n_AllowVaultCardOverride_Z));
            return cb_allowVaultCardOverride_Z;
        }

        /// <summary>
        /// Receives the JNI boolean from Java, calls the virtual AllowVaultCardOverride and returns
        /// the resulting request to Java as a local reference.
        /// </summary>
        static IntPtr n_AllowVaultCardOverride_Z(IntPtr jnienv, IntPtr native__this, bool customerCheckBoxEnabled)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return global::Android.Runtime.JNIEnv.ToLocalJniHandle(__this.AllowVaultCardOverride(customerCheckBoxEnabled));
        }

        // <summary>
        // <para>When set to <c>true</c> and the customer is vaulting a new card, a checkbox will be shown to the user indicating that the card should be vaulted. The customer's decision will override the default vault state. If using PayPal only, is ignored.</para>
        // </summary>
        // <returns>
        // <para>This<code>DropInRequest</code></para>
        // </returns>
        // <java-name>
        // allowVaultCardOverride
        // </java-name>
        [Register("allowVaultCardOverride", "(Z)Lcom/braintreepayments/api/dropin/DropInRequest;", "GetAllowVaultCardOverride_ZHandler")]
        public virtual unsafe global::Com.Braintreepayments.Api.Dropin.DropInRequest AllowVaultCardOverride(bool customerCheckBoxEnabled)
        {
            // "(Z)L...DropInRequest;" means one boolean in and a DropInRequest out, which is what
            // lets calls be chained.
            const string __id = "allowVaultCardOverride.(Z)Lcom/braintreepayments/api/dropin/DropInRequest;";
            var __dataArgs = stackalloc JniArgumentValue[1];
            // The bool is packed into the single argument slot as a JNI boolean.
            __dataArgs[0] = new JniArgumentValue(customerCheckBoxEnabled);
            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, __dataArgs);
            // Wraps whatever DropInRequest object the Java method returned and takes ownership of
            // its local reference, so the caller can keep chaining.
            return global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        /// <summary>
        /// Cached delegate for amount(String); the suffix spells the parameter type from the
        /// descriptor.
        /// </summary>
        static Delegate cb_amount_Ljava_lang_String_;

        static Delegate GetAmount_Ljava_lang_String_Handler()
        {
            if (cb_amount_Ljava_lang_String_ == null)
                cb_amount_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_L(n_Amount_Ljava_lang_String_));
            return cb_amount_Ljava_lang_String_;
        }

        /// <summary>
        /// Java-to-managed bridge for amount: converts the incoming Java string, calls the virtual
        /// Amount and returns the result as a local reference.
        /// </summary>
        static IntPtr n_Amount_Ljava_lang_String_(IntPtr jnienv, IntPtr native__this, IntPtr native_amount)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // DoNotTransfer because the string reference belongs to the JNI caller and must not be
            // released here.
            var amount = global::Android.Runtime.JNIEnv.GetString(native_amount, JniHandleOwnership.DoNotTransfer);
            return global::Android.Runtime.JNIEnv.ToLocalJniHandle(__this.Amount(amount));
        }

        // <summary>
        // <java-name>
        // amount
        // </java-name>
        // </summary>
        [Register("amount", "(Ljava/lang/String;)Lcom/braintreepayments/api/dropin/DropInRequest;", "GetAmount_Ljava_lang_String_Handler")]
        public virtual unsafe global::Com.Braintreepayments.Api.Dropin.DropInRequest Amount(string amount)
        {
            // Creates a Java string from `amount`; the local reference created here is this
            // method's to delete, which the finally block does.
            var native_amount = global::Android.Runtime.JNIEnv.NewString(amount);
            // The try ensures the Java string is deleted even if the JNI call or the result
            // wrapping throws.
            try {
                const string __id = "amount.(Ljava/lang/String;)Lcom/braintreepayments/api/dropin/DropInRequest;";
                var __dataArgs = stackalloc JniArgumentValue[1];
                __dataArgs[0] = new JniArgumentValue(native_amount);
                // The Java method receives the string unchanged; any parsing or validation of the
                // amount happens on the Java side, not here.
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, __dataArgs);
                // The return value is built before the finally block runs, so the argument string
                // is deleted only after the result has been wrapped.
                return global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                // Frees the local reference from NewString; local reference slots are limited, so
                // skipping this would let repeated calls build them up.
                global::Android.Runtime.JNIEnv.DeleteLocalRef(native_amount);
            }
        }

        /// <summary>
        /// Cached delegate for cardholderNameStatus(int).
        /// </summary>
        static Delegate cb_cardholderNameStatus_I;

        static Delegate GetInvokeCardholderNameStatus_IHandler()
        {
            if (cb_cardholderNameStatus_I == null)
                cb_cardholderNameStatus_I = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPI_L(n_InvokeCardholderNameStatus_I));
            return cb_cardholderNameStatus_I;
        }

        /// <summary>
        /// Forwards Java's cardholderNameStatus(int) call to InvokeCardholderNameStatus and returns
        /// the resulting request to Java.
        /// </summary>
        static IntPtr n_InvokeCardholderNameStatus_I(IntPtr jnienv, IntPtr native__this, int fieldStatus)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return global::Android.Runtime.JNIEnv.ToLocalJniHandle(__this.InvokeCardholderNameStatus(fieldStatus));
        }

        // <summary>
        // <java-name>
        // cardholderNameStatus
        // </java-name>
        // </summary>
        [Register("cardholderNameStatus", "(I)Lcom/braintreepayments/api/dropin/DropInRequest;", "GetInvokeCardholderNameStatus_IHandler")]
        public virtual unsafe global::Com.Braintreepayments.Api.Dropin.DropInRequest InvokeCardholderNameStatus(int fieldStatus)
        {
            // The C# name carries an Invoke prefix because CardholderNameStatus is already the
            // property above, and C# forbids a method and property with the same name; the Java
            // name stays cardholderNameStatus.
            const string __id = "cardholderNameStatus.(I)Lcom/braintreepayments/api/dropin/DropInRequest;";
            var __dataArgs = stackalloc JniArgumentValue[1];
            // The int is passed through as is; which values are accepted is decided by the Java
            // method.
            __dataArgs[0] = new JniArgumentValue(fieldStatus);
            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, __dataArgs);
            return global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        /// <summary>
        /// Cached delegate for clientToken(String).
        /// </summary>
        static Delegate cb_clientToken_Ljava_lang_String_;

        static Delegate GetClientToken_Ljava_lang_String_Handler()
        {
            if (cb_clientToken_Ljava_lang_String_ == null)
                cb_clientToken_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_L(n_ClientToken_Ljava_lang_String_));
            return cb_clientToken_Ljava_lang_String_;
        }

        /// <summary>
        /// Converts the borrowed Java string, calls the virtual ClientToken and returns its result
        /// to Java as a local reference.
        /// </summary>
        static IntPtr n_ClientToken_Ljava_lang_String_(IntPtr jnienv, IntPtr native__this, IntPtr native_clientToken)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var clientToken = global::Android.Runtime.JNIEnv.GetString(native_clientToken, JniHandleOwnership.DoNotTransfer);
            return global::Android.Runtime.JNIEnv.ToLocalJniHandle(__this.ClientToken(clientToken));
        }

        // <summary>
        // <java-name>
        // clientToken
        // </java-name>
        // </summary>
        [Register("clientToken", "(Ljava/lang/String;)Lcom/braintreepayments/api/dropin/DropInRequest;", "GetClientToken_Ljava_lang_String_Handler")]
        public virtual unsafe global::Com.Braintreepayments.Api.Dropin.DropInRequest ClientToken(string clientToken)
        {
            // Same string pattern as Amount: this method owns the Java string it creates and must
            // delete it.
            var native_clientToken = global::Android.Runtime.JNIEnv.NewString(clientToken);
            try {
                const string __id = "clientToken.(Ljava/lang/String;)Lcom/braintreepayments/api/dropin/DropInRequest;";
                var __dataArgs = stackalloc JniArgumentValue[1];
                __dataArgs[0] = new JniArgumentValue(native_clientToken);
                // Passes the token string to the Java setter-style method; its result is the
                // DropInRequest used for chaining.
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, __dataArgs);
                return global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                // Deletes the temporary Java string whether or not the call succeeded.
                global::Android.Runtime.JNIEnv.DeleteLocalRef(native_clientToken);
            }
        }

        /// <summary>
        /// Cached delegate for collectDeviceData(boolean).
        /// </summary>
        static Delegate cb_collectDeviceData_Z;

        static Delegate GetCollectDeviceData_ZHandler()
        {
            if (cb_collectDeviceData_Z == null)
                cb_collectDeviceData_Z = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPZ_L(n_CollectDeviceData_Z));
            return cb_collectDeviceData_Z;
        }

        /// <summary>
        /// Java-to-managed bridge: passes the JNI boolean to the virtual CollectDeviceData and
        /// returns its result to Java.
        /// </summary>
        static IntPtr n_CollectDeviceData_Z(IntPtr jnienv, IntPtr native__this, bool collectDeviceData)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return global::Android.Runtime.JNIEnv.ToLocalJniHandle(__this.CollectDeviceData(collectDeviceData));
        }

        // <summary>
        // <java-name>
        // collectDeviceData
        // </java-name>
        // </summary>
        [Register("collectDeviceData", "(Z)Lcom/braintreepayments/api/dropin/DropInRequest;", "GetCollectDeviceData_ZHandler")]
        public virtual unsafe global::Com.Braintreepayments.Api.Dropin.DropInRequest CollectDeviceData(bool collectDeviceData)
        {
            // Boolean in, DropInRequest out, like the other setter-style methods in this class.
            const string __id = "collectDeviceData.(Z)Lcom/braintreepayments/api/dropin/DropInRequest;";
            var __dataArgs = stackalloc JniArgumentValue[1];
            __dataArgs[0] = new JniArgumentValue(collectDeviceData);
            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, __dataArgs);
            // Wraps the Java method's result and takes ownership of its local reference.
            return global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        /// <summary>
        /// Cached delegate for describeContents, part of the Parcelable contract.
        /// </summary>
        static Delegate cb_describeContents;

        static Delegate GetDescribeContentsHandler()
        {
            if (cb_describeContents == null)
                cb_describeContents = JNINativeWrapper.CreateDelegate(new _JniMarshal_PP_I(n_DescribeContents));
            return cb_describeContents;
        }

        /// <summary>
        /// Returns the virtual DescribeContents value to Java unchanged.
        /// </summary>
        static int n_DescribeContents(IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.DescribeContents();
        }

        // <summary>
        // <java-name>
        // describeContents
        // </java-name>
        // </summary>
        [Register("describeContents", "()I", "GetDescribeContentsHandler")]
        public virtual unsafe int DescribeContents()
        {
            // "()I": no arguments, int result, so the value needs no conversion or cleanup.
            const string __id = "describeContents.()I";
            var __rm = _members.InstanceMethods.InvokeVirtualInt32Method(__id, this, null);
            return __rm;
        }

        /// <summary>
        /// Cached delegate for disableCard.
        /// </summary>
        static Delegate cb_disableCard;

        static Delegate GetDisableCardHandler()
        {
            if (cb_disableCard == null)
                cb_disableCard = JNINativeWrapper.CreateDelegate(new _JniMarshal_PP_L(n_DisableCard));
            return cb_disableCard;
        }

        /// <summary>
        /// Lets a managed override of DisableCard run when Java calls disableCard, returning its
        /// result as a local reference.
        /// </summary>
        static IntPtr n_DisableCard(IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return global::Android.Runtime.JNIEnv.ToLocalJniHandle(__this.DisableCard());
        }

        // <summary>
        // <para>Disables card payments for this DropInRequest.</para>
        // </summary>
        // <returns>
        // <para>This<code>DropInRequest</code></para>
        // </returns>
        // <java-name>
        // disableCard
        // </java-name>
        [Register("disableCard", "()Lcom/braintreepayments/api/dropin/DropInRequest;", "GetDisableCardHandler")]
        public virtual unsafe global::Com.Braintreepayments.Api.Dropin.DropInRequest DisableCard()
        {
            // No-argument setter-style call; the descriptor still returns DropInRequest so it can
            // be chained.
            const string __id = "disableCard.()Lcom/braintreepayments/api/dropin/DropInRequest;";
            // Null argument pointer, since disableCard takes no parameters.
            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, null);
            return global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        /// <summary>
        /// Cached delegate for disableGooglePayment.
        /// </summary>
        static Delegate cb_disableGooglePayment;

        static Delegate GetDisableGooglePaymentHandler()
        {
            if (cb_disableGooglePayment == null)
                cb_disableGooglePayment = JNINativeWrapper.CreateDelegate(new _JniMarshal_PP_L(n_DisableGooglePayment));
            return cb_disableGooglePayment;
        }

        /// <summary>
        /// Forwards Java's disableGooglePayment call to the virtual C# method.
        /// </summary>
        static IntPtr n_DisableGooglePayment(IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return global::Android.Runtime.JNIEnv.ToLocalJniHandle(__this.DisableGooglePayment());
        }

        // <summary>
        // <para>Disables Google payments for this DropInRequest.</para>
        // </summary>
        // <returns>
        // <para>This<code>DropInRequest</code></para>
        // </returns>
        // <java-name>
        // disableGooglePayment
        // </java-name>
        [Register("disableGooglePayment", "()Lcom/braintreepayments/api/dropin/DropInRequest;", "GetDisableGooglePaymentHandler")]
        public virtual unsafe global::Com.Braintreepayments.Api.Dropin.DropInRequest DisableGooglePayment()
        {
            const string __id = "disableGooglePayment.()Lcom/braintreepayments/api/dropin/DropInRequest;";
            // Same no-argument, chainable pattern as DisableCard; the Java object is what holds
            // the changed setting.
            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, null);
            return global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        /// <summary>
        /// Cached delegate for disablePayPal.
        /// </summary>
        static Delegate cb_disablePayPal;

        static Delegate GetDisablePayPalHandler()
        {
            if (cb_disablePayPal == null)
                cb_disablePayPal = JNINativeWrapper.CreateDelegate(new _JniMarshal_PP_L(n_DisablePayPal));
            return cb_disablePayPal;
        }

        /// <summary>
        /// Forwards Java's disablePayPal call to the virtual C# method and returns its result to
        /// Java.
        /// </summary>
        static IntPtr n_DisablePayPal(IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return global::Android.Runtime.JNIEnv.ToLocalJniHandle(__this.DisablePayPal());
        }

        // <summary>
        // <para>Disables PayPal payments for this DropInRequest.</para>
        // </summary>
        // <returns>
        // <para>This<code>DropInRequest</code></para>
        // </returns>
        // <java-name>
        // disablePayPal
        // </java-name>
        [Register("disablePayPal", "()Lcom/braintreepayments/api/dropin/DropInRequest;", "GetDisablePayPalHandler")]
        public virtual unsafe global::Com.Braintreepayments.Api.Dropin.DropInRequest DisablePayPal()
        {
            const string __id = "disablePayPal.()Lcom/braintreepayments/api/dropin/DropInRequest;";
            // No-argument invocation; the returned reference is wrapped below with ownership
            // taken.
            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, null);
            return global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        /// <summary>
        /// Cached delegate for disableVenmo.
        /// </summary>
        static Delegate cb_disableVenmo;

        static Delegate GetDisableVenmoHandler()
        {
            if (cb_disableVenmo == null)
                cb_disableVenmo = JNINativeWrapper.CreateDelegate(new _JniMarshal_PP_L(n_DisableVenmo));
            return cb_disableVenmo;
        }

        /// <summary>
        /// Forwards Java's disableVenmo call to the virtual C# method.
        /// </summary>
        static IntPtr n_DisableVenmo(IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return global::Android.Runtime.JNIEnv.ToLocalJniHandle(__this.DisableVenmo());
        }

        // <summary>
        // <para>Disables Venmo payments for this DropInRequest.</para>
        // </summary>
        // <returns>
        // <para>This<code>DropInRequest</code></para>
        // </returns>
        // <java-name>
        // disableVenmo
        // </java-name>
        [Register("disableVenmo", "()Lcom/braintreepayments/api/dropin/DropInRequest;", "GetDisableVenmoHandler")]
        public virtual unsafe global::Com.Braintreepayments.Api.Dropin.DropInRequest DisableVenmo()
        {
            const string __id = "disableVenmo.()Lcom/braintreepayments/api/dropin/DropInRequest;";
            // No-argument invocation returning the DropInRequest for chaining.
            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, null);
            return global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        /// <summary>
        /// Cached delegate for getIntent(Context).
        /// </summary>
        static Delegate cb_getIntent_Landroid_content_Context_;

        static Delegate GetGetIntent_Landroid_content_Context_Handler()
        {
            if (cb_getIntent_Landroid_content_Context_ == null)
                cb_getIntent_Landroid_content_Context_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_L(n_GetIntent_Landroid_content_Context_));
            return cb_getIntent_Landroid_content_Context_;
        }

        /// <summary>
        /// Wraps the borrowed Context reference, calls the virtual GetIntent and returns the Intent
        /// to Java as a new local reference.
        /// </summary>
        static IntPtr n_GetIntent_Landroid_content_Context_(IntPtr jnienv, IntPtr native__this, IntPtr native_context)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // DoNotTransfer: the Context reference is owned by the JNI caller, so the wrapper only
            // borrows it.
            var context = global::Java.Lang.Object.GetObject<global::Android.Content.Context>(native_context, JniHandleOwnership.DoNotTransfer);
            return global::Android.Runtime.JNIEnv.ToLocalJniHandle(__this.GetIntent(context));
        }

        // <summary>
        // <java-name>
        // getIntent
        // </java-name>
        // </summary>
        [Register("getIntent", "(Landroid/content/Context;)Landroid/content/Intent;", "GetGetIntent_Landroid_content_Context_Handler")]
        public virtual unsafe global::Android.Content.Intent GetIntent(global::Android.Content.Context context)
        {
            // Takes an android.content.Context and returns an android.content.Intent; this is the
            // final step after configuring the request.
            const string __id = "getIntent.(Landroid/content/Context;)Landroid/content/Intent;";
            var __dataArgs = stackalloc JniArgumentValue[1];
            // A null context is sent to Java as a null reference rather than read from a missing
            // object.
            __dataArgs[0] = new JniArgumentValue((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object)context).Handle);
            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, __dataArgs);
            // The Intent wrapper takes ownership of the returned local reference and is stored
            // first so the context can be kept alive past the call.
            var __retVal = global::Java.Lang.Object.GetObject<global::Android.Content.Intent>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            // Keeps the context wrapper reachable until the JNI call is done, so its handle cannot
            // be released while Java uses it.
            GC.KeepAlive(context);
            return __retVal;
        }

        /// <summary>
        /// Cached delegate for googlePaymentRequest(GooglePaymentRequest).
        /// </summary>
        static Delegate cb_googlePaymentRequest_Lcom_braintreepayments_api_models_GooglePaymentRequest_;

        static Delegate GetInvokeGooglePaymentRequest_Lcom_braintreepayments_api_models_GooglePaymentRequest_Handler()
        {
            if (cb_googlePaymentRequest_Lcom_braintreepayments_api_models_GooglePaymentRequest_ == null)
                cb_googlePaymentRequest_Lcom_braintreepayments_api_models_GooglePaymentRequest_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_L(n_InvokeGooglePaymentRequest_Lcom_braintreepayments_api_models_GooglePaymentRequest_));
            return cb_googlePaymentRequest_Lcom_braintreepayments_api_models_GooglePaymentRequest_;
        }

        /// <summary>
        /// Wraps the borrowed request reference, passes it to InvokeGooglePaymentRequest and
        /// returns the resulting DropInRequest to Java.
        /// </summary>
        static IntPtr n_InvokeGooglePaymentRequest_Lcom_braintreepayments_api_models_GooglePaymentRequest_(IntPtr jnienv, IntPtr native__this, IntPtr native_request)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var request = global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Models.GooglePaymentRequest>(native_request, JniHandleOwnership.DoNotTransfer);
            return global::Android.Runtime.JNIEnv.ToLocalJniHandle(__this.InvokeGooglePaymentRequest(request));
        }

        // <summary>
        // <java-name>
        // googlePaymentRequest
        // </java-name>
        // </summary>
        [Register("googlePaymentRequest", "(Lcom/braintreepayments/api/models/GooglePaymentRequest;)Lcom/braintreepayments/api/dropin/DropInRequest;", "GetInvokeGooglePaymentRequest_Lcom_braintreepayments_api_models_GooglePaymentRequest_Handler")]
        public virtual unsafe global::Com.Braintreepayments.Api.Dropin.DropInRequest InvokeGooglePaymentRequest(global::Com.Braintreepayments.Api.Models.GooglePaymentRequest request)
        {
            // The Invoke prefix avoids a clash with the GooglePaymentRequest property above; the
            // Java method is named googlePaymentRequest.
            const string __id = "googlePaymentRequest.(Lcom/braintreepayments/api/models/GooglePaymentRequest;)Lcom/braintreepayments/api/dropin/DropInRequest;";
            var __dataArgs = stackalloc JniArgumentValue[1];
            // Passes the request's Java handle, or a null reference when `request` is null.
            __dataArgs[0] = new JniArgumentValue((request == null) ? IntPtr.Zero : ((global::Java.Lang.Object)request).Handle);
            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, __dataArgs);
            // The result is wrapped before the KeepAlive below so the argument stays reachable
            // through the whole call.
            var __retVal = global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            // Prevents the request wrapper from being collected, and its handle released, before
            // Java has finished with it.
            GC.KeepAlive(request);
            return __retVal;
        }

        /// <summary>
        /// Cached delegate for maskCardNumber(boolean).
        /// </summary>
        static Delegate cb_maskCardNumber_Z;

        static Delegate GetMaskCardNumber_ZHandler()
        {
            if (cb_maskCardNumber_Z == null)
                cb_maskCardNumber_Z = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPZ_L(n_MaskCardNumber_Z));
            return cb_maskCardNumber_Z;
        }

        /// <summary>
        /// Routes Java's maskCardNumber call to the virtual C# method and returns its result as a
        /// local reference.
        /// </summary>
        static IntPtr n_MaskCardNumber_Z(IntPtr jnienv, IntPtr native__this, bool maskCardNumber)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return global::Android.Runtime.JNIEnv.ToLocalJniHandle(__this.MaskCardNumber(maskCardNumber));
        }

        // <summary>
        // <java-name>
        // maskCardNumber
        // </java-name>
        // </summary>
        [Register("maskCardNumber", "(Z)Lcom/braintreepayments/api/dropin/DropInRequest;", "GetMaskCardNumber_ZHandler")]
        public virtual unsafe global::Com.Braintreepayments.Api.Dropin.DropInRequest MaskCardNumber(bool maskCardNumber)
        {
            const string __id = "maskCardNumber.(Z)Lcom/braintreepayments/api/dropin/DropInRequest;";
            var __dataArgs = stackalloc JniArgumentValue[1];
            // The flag is passed as a JNI boolean; its effect is applied by the Java object.
            __dataArgs[0] = new JniArgumentValue(maskCardNumber);
            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, __dataArgs);
            return global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        /// <summary>
        /// Cached delegate for maskSecurityCode(boolean).
        /// </summary>
        static Delegate cb_maskSecurityCode_Z;

        static Delegate GetMaskSecurityCode_ZHandler()
        {
            if (cb_maskSecurityCode_Z == null)
                cb_maskSecurityCode_Z = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPZ_L(n_MaskSecurityCode_Z));
            return cb_maskSecurityCode_Z;
        }

        /// <summary>
        /// Routes Java's maskSecurityCode call to the virtual C# method.
        /// </summary>
        static IntPtr n_MaskSecurityCode_Z(IntPtr jnienv, IntPtr native__this, bool maskSecurityCode)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return global::Android.Runtime.JNIEnv.ToLocalJniHandle(__this.MaskSecurityCode(maskSecurityCode));
        }

        // <summary>
        // <java-name>
        // maskSecurityCode
        // </java-name>
        // </summary>
        [Register("maskSecurityCode", "(Z)Lcom/braintreepayments/api/dropin/DropInRequest;", "GetMaskSecurityCode_ZHandler")]
        public virtual unsafe global::Com.Braintreepayments.Api.Dropin.DropInRequest MaskSecurityCode(bool maskSecurityCode)
        {
            const string __id = "maskSecurityCode.(Z)Lcom/braintreepayments/api/dropin/DropInRequest;";
            var __dataArgs = stackalloc JniArgumentValue[1];
            // Boolean argument packed as the single JNI argument.
            __dataArgs[0] = new JniArgumentValue(maskSecurityCode);
            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, __dataArgs);
            return global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        /// <summary>
        /// Cached delegate for paypalRequest(PayPalRequest).
        /// </summary>
        static Delegate cb_paypalRequest_Lcom_braintreepayments_api_models_PayPalRequest_;

        static Delegate GetPaypalRequest_Lcom_braintreepayments_api_models_PayPalRequest_Handler()
        {
            if (cb_paypalRequest_Lcom_braintreepayments_api_models_PayPalRequest_ == null)
                cb_paypalRequest_Lcom_braintreepayments_api_models_PayPalRequest_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_L(n_PaypalRequest_Lcom_braintreepayments_api_models_PayPalRequest_));
            return cb_paypalRequest_Lcom_braintreepayments_api_models_PayPalRequest_;
        }

        /// <summary>
        /// Wraps the borrowed PayPalRequest reference, calls the virtual PaypalRequest and returns
        /// its result to Java.
        /// </summary>
        static IntPtr n_PaypalRequest_Lcom_braintreepayments_api_models_PayPalRequest_(IntPtr jnienv, IntPtr native__this, IntPtr native_request)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var request = global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Models.PayPalRequest>(native_request, JniHandleOwnership.DoNotTransfer);
            return global::Android.Runtime.JNIEnv.ToLocalJniHandle(__this.PaypalRequest(request));
        }

        // <summary>
        // <java-name>
        // paypalRequest
        // </java-name>
        // </summary>
        [Register("paypalRequest", "(Lcom/braintreepayments/api/models/PayPalRequest;)Lcom/braintreepayments/api/dropin/DropInRequest;", "GetPaypalRequest_Lcom_braintreepayments_api_models_PayPalRequest_Handler")]
        public virtual unsafe global::Com.Braintreepayments.Api.Dropin.DropInRequest PaypalRequest(global::Com.Braintreepayments.Api.Models.PayPalRequest request)
        {
            // The C# name differs from the PayPalRequest property only in letter case, which C#
            // treats as distinct, so no Invoke prefix is needed here.
            const string __id = "paypalRequest.(Lcom/braintreepayments/api/models/PayPalRequest;)Lcom/braintreepayments/api/dropin/DropInRequest;";
            var __dataArgs = stackalloc JniArgumentValue[1];
            // A null request is passed as a null Java reference.
            __dataArgs[0] = new JniArgumentValue((request == null) ? IntPtr.Zero : ((global::Java.Lang.Object)request).Handle);
            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, __dataArgs);
            var __retVal = global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            // Keeps the request wrapper alive until after the JNI call and the result wrapping.
            GC.KeepAlive(request);
            return __retVal;
        }

        /// <summary>
        /// Cached delegate for requestThreeDSecureVerification(boolean).
        /// </summary>
        static Delegate cb_requestThreeDSecureVerification_Z;

        static Delegate GetRequestThreeDSecureVerification_ZHandler()
        {
            if (cb_requestThreeDSecureVerification_Z == null)
                cb_requestThreeDSecureVerification_Z = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPZ_L(n_RequestThreeDSecureVerification_Z));
            return cb_requestThreeDSecureVerification_Z;
        }

        /// <summary>
        /// Forwards Java's requestThreeDSecureVerification call to the virtual C# method and
        /// returns its result.
        /// </summary>
        static IntPtr n_RequestThreeDSecureVerification_Z(IntPtr jnienv, IntPtr native__this, bool requestThreeDSecure)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return global::Android.Runtime.JNIEnv.ToLocalJniHandle(__this.RequestThreeDSecureVerification(requestThreeDSecure));
        }

        // <returns>
        // <para>This<code>DropInRequest</code></para>
        // </returns>
        // <java-name>
        // requestThreeDSecureVerification
        // </java-name>
        [Register("requestThreeDSecureVerification", "(Z)Lcom/braintreepayments/api/dropin/DropInRequest;", "GetRequestThreeDSecureVerification_ZHandler")]
        public virtual unsafe global::Com.Braintreepayments.Api.Dropin.DropInRequest RequestThreeDSecureVerification(bool requestThreeDSecure)
        {
            const string __id = "requestThreeDSecureVerification.(Z)Lcom/braintreepayments/api/dropin/DropInRequest;";
            var __dataArgs = stackalloc JniArgumentValue[1];
            // The flag is sent as a JNI boolean; the Java object stores and interprets it.
            __dataArgs[0] = new JniArgumentValue(requestThreeDSecure);
            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, __dataArgs);
            return global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        /// <summary>
        /// Cached delegate for threeDSecureRequest(ThreeDSecureRequest).
        /// </summary>
        static Delegate cb_threeDSecureRequest_Lcom_braintreepayments_api_models_ThreeDSecureRequest_;

        static Delegate GetInvokeThreeDSecureRequest_Lcom_braintreepayments_api_models_ThreeDSecureRequest_Handler()
        {
            if (cb_threeDSecureRequest_Lcom_braintreepayments_api_models_ThreeDSecureRequest_ == null)
                cb_threeDSecureRequest_Lcom_braintreepayments_api_models_ThreeDSecureRequest_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_L(n_InvokeThreeDSecureRequest_Lcom_braintreepayments_api_models_ThreeDSecureRequest_));
            return cb_threeDSecureRequest_Lcom_braintreepayments_api_models_ThreeDSecureRequest_;
        }

        /// <summary>
        /// Wraps the borrowed argument reference, calls InvokeThreeDSecureRequest and returns its
        /// result to Java as a local reference.
        /// </summary>
        static IntPtr n_InvokeThreeDSecureRequest_Lcom_braintreepayments_api_models_ThreeDSecureRequest_(IntPtr jnienv, IntPtr native__this, IntPtr native_threeDSecureRequest)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var threeDSecureRequest = global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Models.ThreeDSecureRequest>(native_threeDSecureRequest, JniHandleOwnership.DoNotTransfer);
            return global::Android.Runtime.JNIEnv.ToLocalJniHandle(__this.InvokeThreeDSecureRequest(threeDSecureRequest));
        }

        // <summary>
        // <java-name>
        // threeDSecureRequest
        // </java-name>
        // </summary>
        [Register("threeDSecureRequest", "(Lcom/braintreepayments/api/models/ThreeDSecureRequest;)Lcom/braintreepayments/api/dropin/DropInRequest;", "GetInvokeThreeDSecureRequest_Lcom_braintreepayments_api_models_ThreeDSecureRequest_Handler")]
        public virtual unsafe global::Com.Braintreepayments.Api.Dropin.DropInRequest InvokeThreeDSecureRequest(global::Com.Braintreepayments.Api.Models.ThreeDSecureRequest threeDSecureRequest)
        {
            // The Invoke prefix keeps this method distinct from the ThreeDSecureRequest property
            // above.
            const string __id = "threeDSecureRequest.(Lcom/braintreepayments/api/models/ThreeDSecureRequest;)Lcom/braintreepayments/api/dropin/DropInRequest;";
            var __dataArgs = stackalloc JniArgumentValue[1];
            // A null argument becomes a null Java reference instead of a handle read.
            __dataArgs[0] = new JniArgumentValue((threeDSecureRequest == null) ? IntPtr.Zero : ((global::Java.Lang.Object)threeDSecureRequest).Handle);
            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, __dataArgs);
            var __retVal = global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            // Keeps the argument wrapper reachable until the Java call and result wrapping are
            // complete.
            GC.KeepAlive(threeDSecureRequest);
            return __retVal;
        }

        /// <summary>
        /// Cached delegate for tokenizationKey(String).
        /// </summary>
        static Delegate cb_tokenizationKey_Ljava_lang_String_;

        static Delegate GetTokenizationKey_Ljava_lang_String_Handler()
        {
            if (cb_tokenizationKey_Ljava_lang_String_ == null)
                cb_tokenizationKey_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_L(n_TokenizationKey_Ljava_lang_String_));
            return cb_tokenizationKey_Ljava_lang_String_;
        }

        /// <summary>
        /// Converts the borrowed Java string, calls the virtual TokenizationKey and returns its
        /// result to Java.
        /// </summary>
        static IntPtr n_TokenizationKey_Ljava_lang_String_(IntPtr jnienv, IntPtr native__this, IntPtr native_tokenizationKey)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var tokenizationKey = global::Android.Runtime.JNIEnv.GetString(native_tokenizationKey, JniHandleOwnership.DoNotTransfer);
            return global::Android.Runtime.JNIEnv.ToLocalJniHandle(__this.TokenizationKey(tokenizationKey));
        }

        // <java-name>
        // tokenizationKey
        // </java-name>
        [Register("tokenizationKey", "(Ljava/lang/String;)Lcom/braintreepayments/api/dropin/DropInRequest;", "GetTokenizationKey_Ljava_lang_String_Handler")]
        public virtual unsafe global::Com.Braintreepayments.Api.Dropin.DropInRequest TokenizationKey(string tokenizationKey)
        {
            // Creates the Java string this method must delete afterwards, the same pattern as
            // Amount and ClientToken.
            var native_tokenizationKey = global::Android.Runtime.JNIEnv.NewString(tokenizationKey);
            try {
                const string __id = "tokenizationKey.(Ljava/lang/String;)Lcom/braintreepayments/api/dropin/DropInRequest;";
                var __dataArgs = stackalloc JniArgumentValue[1];
                __dataArgs[0] = new JniArgumentValue(native_tokenizationKey);
                // Passes the key to Java; the returned DropInRequest is what the caller chains
                // from.
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, __dataArgs);
                return global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                // Releases the temporary Java string on every exit path, including exceptions.
                global::Android.Runtime.JNIEnv.DeleteLocalRef(native_tokenizationKey);
            }
        }

        /// <summary>
        /// Cached delegate for vaultCard(boolean).
        /// </summary>
        static Delegate cb_vaultCard_Z;

        static Delegate GetVaultCard_ZHandler()
        {
            if (cb_vaultCard_Z == null)
                cb_vaultCard_Z = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPZ_L(n_VaultCard_Z));
            return cb_vaultCard_Z;
        }

        /// <summary>
        /// Forwards Java's vaultCard call, with its boolean, to the virtual C# method.
        /// </summary>
        static IntPtr n_VaultCard_Z(IntPtr jnienv, IntPtr native__this, bool defaultValue)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return global::Android.Runtime.JNIEnv.ToLocalJniHandle(__this.VaultCard(defaultValue));
        }

        // <summary>
        // <java-name>
        // vaultCard
        // </java-name>
        // </summary>
        [Register("vaultCard", "(Z)Lcom/braintreepayments/api/dropin/DropInRequest;", "GetVaultCard_ZHandler")]
        public virtual unsafe global::Com.Braintreepayments.Api.Dropin.DropInRequest VaultCard(bool defaultValue)
        {
            const string __id = "vaultCard.(Z)Lcom/braintreepayments/api/dropin/DropInRequest;";
            var __dataArgs = stackalloc JniArgumentValue[1];
            // The boolean is sent unchanged; DefaultVaultSetting is the getter in this class with
            // a related name.
            __dataArgs[0] = new JniArgumentValue(defaultValue);
            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, __dataArgs);
            return global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        /// <summary>
        /// Cached delegate for vaultManager(boolean).
        /// </summary>
        static Delegate cb_vaultManager_Z;

        static Delegate GetVaultManager_ZHandler()
        {
            if (cb_vaultManager_Z == null)
                cb_vaultManager_Z = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPZ_L(n_VaultManager_Z));
            return cb_vaultManager_Z;
        }

        /// <summary>
        /// Routes Java's vaultManager call to the virtual C# method and returns its result as a
        /// local reference.
        /// </summary>
        static IntPtr n_VaultManager_Z(IntPtr jnienv, IntPtr native__this, bool vaultManager)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return global::Android.Runtime.JNIEnv.ToLocalJniHandle(__this.VaultManager(vaultManager));
        }

        // <summary>
        // <java-name>
        // vaultManager
        // </java-name>
        // </summary>
        [Register("vaultManager", "(Z)Lcom/braintreepayments/api/dropin/DropInRequest;", "GetVaultManager_ZHandler")]
        public virtual unsafe global::Com.Braintreepayments.Api.Dropin.DropInRequest VaultManager(bool vaultManager)
        {
            const string __id = "vaultManager.(Z)Lcom/braintreepayments/api/dropin/DropInRequest;";
            var __dataArgs = stackalloc JniArgumentValue[1];
            // Boolean flag packed as the only JNI argument.
            __dataArgs[0] = new JniArgumentValue(vaultManager);
            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, __dataArgs);
            return global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        /// <summary>
        /// Cached delegate for writeToParcel(Parcel, int).
        /// </summary>
        static Delegate cb_writeToParcel_Landroid_os_Parcel_I;

        static Delegate GetWriteToParcel_Landroid_os_Parcel_IHandler()
        {
            if (cb_writeToParcel_Landroid_os_Parcel_I == null)
                cb_writeToParcel_Landroid_os_Parcel_I = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPLI_V(n_WriteToParcel_Landroid_os_Parcel_I));
            return cb_writeToParcel_Landroid_os_Parcel_I;
        }

        /// <summary>
        /// Java-to-managed bridge for writeToParcel: wraps the borrowed Parcel, converts the int
        /// flags to the enum and calls the virtual WriteToParcel; void, so nothing is returned.
        /// </summary>
        static void n_WriteToParcel_Landroid_os_Parcel_I(IntPtr jnienv, IntPtr native__this, IntPtr native_dest, int native_flags)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Braintreepayments.Api.Dropin.DropInRequest>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var dest = global::Java.Lang.Object.GetObject<global::Android.OS.Parcel>(native_dest, JniHandleOwnership.DoNotTransfer);
            // Java passes the flags as a plain int; the cast restores the managed enum without
            // checking which bits are set.
            var flags = (global::Android.OS.ParcelableWriteFlags)native_flags;
            __this.WriteToParcel(dest, flags);
        }

        // <summary>
        // <java-name>
        // writeToParcel
        // </java-name>
        // </summary>
        [Register("writeToParcel", "(Landroid/os/Parcel;I)V", "GetWriteToParcel_Landroid_os_Parcel_IHandler")]
        public virtual unsafe void WriteToParcel(global::Android.OS.Parcel dest, [global::Android.Runtime.GeneratedEnum] global::Android.OS.ParcelableWriteFlags flags)
        {
            // "(Landroid/os/Parcel;I)V": a Parcel and an int in, no result.
            const string __id = "writeToParcel.(Landroid/os/Parcel;I)V";
            // Two argument slots: the destination parcel, then the flags.
            var __dataArgs = stackalloc JniArgumentValue[2];
            __dataArgs[0] = new JniArgumentValue((dest == null) ? IntPtr.Zero : ((global::Java.Lang.Object)dest).Handle);
            // The enum is cast back to int because the Java parameter is an int.
            __dataArgs[1] = new JniArgumentValue((int)flags);
            // The Java object writes its own state into `dest`; nothing comes back to managed
            // code.
            _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, __dataArgs);
            // Keeps the Parcel wrapper alive until Java has finished writing into it.
            GC.KeepAlive(dest);
        }

        /// <summary>
        /// Shared per-class lookup table: every member above resolves its Java field or method
        /// through this one instance, bound to the Java class name and to DropInRequest's managed
        /// type.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers ("com/braintreepayments/api/dropin/DropInRequest", typeof (DropInRequest));
    }
}
