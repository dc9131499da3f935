/*
 * Billing outcome with a forward URL and a transaction ID.
 */
namespace RalmeMex
{
    public class BillingResult
    {
        public bool  Success;
        public string ForwardUrl;
        public long TransactionID;
    }
}
