/*
 * Price period labels numbered 0 to 3, the same numbers as RalmeMex.EPriceLabel.
 */
namespace ObbeRex
{
    public enum PriceLabels
    {
        None = 0,
        PerDay = 1,
        PerWeek = 2,
        PerMonth = 3
    }
}
