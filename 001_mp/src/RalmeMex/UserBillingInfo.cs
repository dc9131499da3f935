/*
 * Holds a user's billing state; the constructor starts it as not due with an empty billing URL,
 * and leaves both billing dates null.
 */
using System;

namespace RalmeMex
{
    public class UserBillingInfo
    {
        public bool BillingDue;
        public DateTime? LastBillingDate;
        public DateTime? NextBillingDate;
        public string BillingUrl;

        public UserBillingInfo()
        {
            BillingDue = false;
            BillingUrl = "";
        }
    }
}
