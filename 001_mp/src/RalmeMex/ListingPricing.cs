using System;

namespace RalmeMex
{
    /// <summary>
    /// Prices, units and balances use decimal so currency sums avoid binary rounding.
    /// </summary>
    public class ListingPricing
    {
        public bool Impersonating { get; set; }
        public decimal MonthlyUnit { get; set; }
        public decimal MonthlyPartialUnit { get; set; }
        public decimal FixedUnit { get; set; }
        public decimal SinglePrice { get; set; }
        public decimal TotalPrice { get; set; }
        public decimal TotalPriceIncl { get; set; }

        public int NumListings { get; set; }
        public int PaidListingCount { get; set; }
        public int FreeListingLimit { get; set; }
        public bool InFreeTier { get; set; }
        public bool IsChargeable { get; set; }
        /// <summary>
        /// Null means no priced-up-to date was supplied.
        /// </summary>
        public DateTime? PricedUpTo { get; set; }

        public decimal Balance { get; set; }
        public decimal PaymentDue { get; set; }
        public decimal PaymentDueIncl { get; set; }

        public bool AccountInGoodStanding { get; set; }
        public bool IsAccountInCredit { get; set; }
        /// <summary>
        /// The amount that the seller's group cannot pay when a listing is created.
        /// </summary>
        public decimal GroupCannotPayOnListingCreate { get; set; }

        /// <summary>
        /// The breakdown of this listing's charge as the server answers it: amount, fee, the fee
        /// before and the discount off it, sales tax and the coupon's tax and fee.
        /// </summary>
        public decimal Amount { get; set; }
        public decimal Fee { get; set; }
        public decimal OriginalFee { get; set; }
        public decimal DiscountFee { get; set; }
        public decimal Tax { get; set; }
        public decimal CouponTax { get; set; }
        public decimal ComputedCouponFee { get; set; }

        /// <summary>
        /// Only Impersonating is set explicitly. Every amount and count starts at zero and
        /// PricedUpTo starts as null.
        /// </summary>
        public ListingPricing()
        {
            Impersonating = false;
        }
    }
}
