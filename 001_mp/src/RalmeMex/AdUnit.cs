/*
 * Ad placement names as string constants, each value equal to its constant's name.
 */
namespace RalmeMex
{
    public class AdUnit
    {
        public const string HomeBanner1 = "HomeBanner1";
        public const string ListingsBanner1 = "ListingsBanner1";
        public const string JobListingsBanner1 = "JobListingsBanner1";
        public const string JobDetailsBanner1 = "JobDetailsBanner1";
        public const string ItemBanner1 = "ItemBanner1";


    }
}
