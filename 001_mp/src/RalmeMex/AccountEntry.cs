/*
 * One account history line with its amount, running balance and receipt link.
 */
namespace RalmeMex
{
    public class AccountEntry
    {
        public System.DateTime TimeStamp;
        public string Description;
        public decimal Amount;
        public decimal Balance;
        public string ReceiptUrl;
    }
}
