/*
 * Holds Cost, Balance and ToPay as doubles. None of them is computed from the others in this
 * class.
 */
using System.ComponentModel.DataAnnotations;

namespace RalmeMex
{
	public class PremiumCostResult
	{
		public double Cost;
		public double Balance;
		public double ToPay;

		public PremiumCostResult()
		{
		}
	}
}
