/*
 * Wraps an array of premium options, which stays null until set.
 */
namespace RalmeMex
{
	public class PremiumOptionsRequest
	{
		public EPremiumOption[] Options;

		public PremiumOptionsRequest()
		{
		}
	}
}
