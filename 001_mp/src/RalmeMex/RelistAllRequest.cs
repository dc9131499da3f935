/*
 * Holds a single EPaymentAuth value, which the constructor explicitly starts at
 * EPaymentAuth.Undefined until a caller assigns one.
 */
namespace RalmeMex {

    public class RelistAllRequest {

        private EPaymentAuth paymentAuth;

        public EPaymentAuth PaymentAuth {
            get { return paymentAuth; }
            set { paymentAuth = value; }
        }

        public RelistAllRequest() {
            PaymentAuth = EPaymentAuth.Undefined;
        }
    }
}
