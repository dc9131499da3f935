namespace RalmeMex
{
    /// <summary>
    /// request to start a payment
    /// </summary>
    public class StartCheckoutRequest
    {

        #region Properties

        /// <summary>
        /// The ID of the item to buy. This is ONE item only, regardless of the means (Connect, etc).
        /// </summary>
        public long ItemId
        {
            get;
            set;
        }

        /// <summary>
        /// the client device details
        /// </summary>
        public CheckoutDetails Details
        {
            get;
            set;
        }

        /// <summary>
        /// the URL to redirect the user in case of successful payment
        /// </summary>
        public string SuccessUrl
        {
            get;
            set;
        }

        /// <summary>
        /// the URL to redirect the user in case of payment error, or user cancelled payment They will also be RE-directed to this page IF there is a problem with the pro account sub, in which case there will be a querystring parameter pointing to the error at hand.
        /// </summary>
        public string CancelUrl
        {
            get;
            set;
        }

        #endregion

        /// <summary>
        /// Details and both URLs start non-null; ItemId 0 means no item has been chosen yet.
        /// </summary>
        public StartCheckoutRequest()
        {
            ItemId = 0;
            Details = new CheckoutDetails();
            SuccessUrl = "";
            CancelUrl = "";
        }

    }
}
