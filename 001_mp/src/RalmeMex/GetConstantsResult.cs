/*
 * Carries a single VAT rate as a public double, which is 0 until assigned.
 */
namespace RalmeMex
{
	public class GetConstantsResult
	{
		public GetConstantsResult ()
		{
		}

		public double VATRate;
	}
}
