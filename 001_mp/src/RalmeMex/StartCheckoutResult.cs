namespace RalmeMex
{
    /// <summary>
    /// result of a StartCheckoutRequest
    /// </summary>
    public class StartCheckoutResult
    {

        #region Properties

        /// <summary>
        /// Any error that was caused by this request
        /// </summary>
        public PayError Error
        {
            // Error may be null when nothing went wrong, because no constructor sets it.
            get;
            set;
        }

        /// <summary>
        /// a list of errors found with the payment data sent
        /// </summary>
        public string[] Errors
        {
            // Errors has no default and can be null when there are no errors, so check it before
            // iterating.
            get;
            set;
        }

        /// <summary>
        /// the redirect URL for the browser
        /// </summary>
        public string RedirectUrl
        {
            get;
            set;
        }

        /// <summary>
        /// true to redirect the user to the payments API providings (e.g BrainTree Hosted form or SAPO)
        /// </summary>
        public bool RedirectToPayment
        {
            // When PreApproved is true the payment needs no more steps, so a redirect to payment
            // is not expected then.
            get;
            set;
        }

        /// <summary>
        /// True of this transaction is already paid (eg , 99% off coupons, or Free Pro accounts or some other such cases) and requires no further progress.
        /// </summary>
        public bool PreApproved
        {
            get;
            set;
        }

        #endregion

    }
}
