namespace RalmeMex
{
    /// <summary>
    /// result of a StartTransactionRequest
    /// </summary>
    public class StartTransactionResult
    {
        /// <summary>
        /// send back the order created and the transaction started
        /// </summary>
        public bool Success;

        /// <summary>
        /// any error that may have been issued in this process
        /// </summary>
        public string Error;

        /// <summary>
        /// the UID of the order placed
        /// </summary>
        public string OrderUID;
    }
}
