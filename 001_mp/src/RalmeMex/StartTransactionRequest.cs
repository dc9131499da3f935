namespace RalmeMex
{
    /// <summary>
    /// a request to start a payment
    /// </summary>
    public class StartTransactionRequest
    {
        /// <summary>
        /// the identifiers of the orders being payed
        /// </summary>
        public PendingOrder[] Orders;

        #region Payment Details

        /// <summary>
        /// Amount billed after deducting discounts
        /// </summary>
        public decimal BilledAmount;

        /// <summary>
        /// item prices without VAT
        /// </summary>
        public decimal TotalExcl;

        /// <summary>
        /// VAT valule
        /// </summary>
        public decimal VATRate;

        /// <summary>
        /// item prices INCLUDING VAT
        /// </summary>
        public decimal TotalIncl = 0;

        /// <summary>
        /// Payment method being used
        /// </summary>
        public EPaymentMethod PaymentMethod;

        /// <summary>
        /// the ID of the payment method being used
        /// </summary>
        public int PaymentMethodID;

        #endregion

    }
}
