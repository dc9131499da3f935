/*
 * Carries one order: a section id and a listing id, an EPremiumOption and its CostExcl amount.
 */
using RalmeMex;

namespace mp.Core.Models {
	public class OrderModel {
		public long SectionId;

		public long ListingId;

		public EPremiumOption Option;

		public decimal CostExcl;


		public OrderModel ()
		{
		}
	}
}
