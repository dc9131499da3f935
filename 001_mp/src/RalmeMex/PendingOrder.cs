/*
 * One pending order line, carrying a decimal cost and an optional paid-up-to time. Only
 * Description gets a default, the empty string.
 */
using System;

namespace RalmeMex
{
	public class PendingOrder
	{
		public int SectionId;
		public long ListingId;
		public long UserListingRightsId;
		public EPremiumOption Option;
		public decimal CostExcl;
		public DateTime? PaidUpToUTC;
		public bool IsBatchHeader;
		public int BatchID;
		public string Description;

		public PendingOrder()
		{
			this.Description = "";
		}
	}
}
