namespace RalmeMex
{
    /// <summary>
    /// Api->app payment request to process payment through Braintree
    /// </summary>
    public class BTPaymentRequest
    {
        public decimal Amount;
        public string Nonce, OrderUID;

        /// <summary>
        /// Starts empty and zero so an unfilled request carries no amount.
        /// </summary>
        public BTPaymentRequest()
        {
            Nonce = "";
            Amount = 0.0m;
            OrderUID = "";
        }
    }
}
