/*
 * Checks the Braintree Drop-in binding that payments go through. It covers the DropInRequest
 * builder calls against the getters they feed, the intent the request builds, and a DropInResult
 * whose nonce is set through JniPeerValues.
 */
using Android.Content;
using Com.Braintreepayments.Api.Dropin;
using Com.Braintreepayments.Api.Dropin.Utils;
using Com.Braintreepayments.Api.Models;
using Java.Interop;
using Xunit;

namespace mp.Tests
{
    public class DropinBindingTests
    {
        [Fact]
        public void RequestBuildersAndGettersAgreeAndTheIntentCarriesTheRequest()
        {
            // DisablePayPal turns PayPal off while cards stay enabled, as the next asserts show.
            var request = new DropInRequest().ClientToken("token").Amount("12.50").DisablePayPal();
            Assert.Equal("token", request.Authorization);
            Assert.False(request.IsPayPalEnabled);
            Assert.True(request.IsCardEnabled);
            var intent = request.GetIntent(new Context());
            // The intent's checkout extra must hold this very request object, not an equal copy.
            Assert.Same(request, intent.GetParcelableExtra(DropInActivity.ExtraCheckoutRequest));
        }

        [Fact]
        public void ResultGivesBackItsNonceAndEnumConstantsAreSingletons()
        {
            var result = new DropInResult();
            // The value is set under the Java getter name, and PaymentMethodNonce must read that
            // same value back.
            JniPeerValues.Set(result, "getPaymentMethodNonce", new PaymentMethodNonce { Nonce = "nonce-1" });
            Assert.Equal("nonce-1", result.PaymentMethodNonce.Nonce);
            Assert.Same(PaymentMethodType.Visa, PaymentMethodType.Visa);
            Assert.NotSame(PaymentMethodType.Visa, PaymentMethodType.Amex);
        }
    }
}
