/*
 * Carries the values for putting one item in a section under a premium option, as public fields;
 * amounts start at zero, the option at None, and FeaturedUntil keeps default(DateTime).
 */
using System;
using RalmeMex;

namespace mp.Core.ViewModels
{
    public class FeaturedViewModel
    {
        public FeaturedViewModel()
        {
            SectionId = 0;
            ItemId = 0;
            Cost = 0.0m;
            Balance = 0.0m;
            ToPay = 0.0m;
            SelectedOption = EPremiumOption.None;
            FeaturedActive = false;
        }

        public long SectionId;
        public long ItemId;
        public decimal Cost;
        public decimal Balance;
        public decimal ToPay;
        public EPremiumOption SelectedOption;
        public bool FeaturedActive;
        public DateTime FeaturedUntil;
    }
}
