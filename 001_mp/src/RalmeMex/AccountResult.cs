/*
 * Account balance plus its entries, starting at zero with an empty list that is never null.
 */
using System.Collections.Generic;

namespace RalmeMex
{
    public class AccountResult
    {
        public decimal Balance;
        public List<AccountEntry> AccountEntries;

        public AccountResult()
        {
            Balance = 0.0m;
            AccountEntries = new List<AccountEntry>();
        }
    }
}
