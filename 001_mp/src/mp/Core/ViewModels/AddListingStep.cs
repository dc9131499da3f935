/*
 * Numbers the add-listing steps from 1; LastStep shares Create's value 6.
 */
namespace mp.Core.ViewModels
{
    public enum AddListingStep
    {
        GetSection = 1,
        GetCategory = 2,
        GetPricing = 3,
        GetDetails = 4,
        GetPhotos = 5,
        Create = 6,
        LastStep = 6
    }
}
