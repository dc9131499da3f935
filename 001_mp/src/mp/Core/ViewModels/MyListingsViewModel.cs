/*
 * Holds the screen state of a listings view, starting with all items shown, newest first, an empty
 * text filter and nothing selected or expanded. GetPages is overridden to set up a single page.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RalmeMex;

namespace mp.Core.ViewModels
{
    public class MyListingsViewModel : PagedListingsViewModel
    {
        public UserBillingInfo BillingInfo;
        public PropertySellerInfo SellerInfo;
        public MyListingsViewMode CurrentViewMode { get; set; }
        public MyListingsSortMode CurrentSortMode { get; set; }
        public string CurrentTextFilter { get; set; }
        public bool AllSelected { get; set; }
        public bool IsFilterExpanded { get; set; }
        public int LeftButtonsWidth { get; set; }


        public MyListingsViewModel()
        {
            CurrentViewMode = MyListingsViewMode.ShowAll;
            CurrentSortMode = MyListingsSortMode.MostRecent;
            CurrentTextFilter = "";
            AllSelected = false;
            IsFilterExpanded = false;
            LeftButtonsWidth = 0;
        }


        public override async Task<bool> GetPages(string token)
        {
            try
            {
                // The token is ignored, and there is always exactly one page, with id 0 and a
                // localization key as its title. This keeps PageIds and PageTitles the same
                // length, and the task completes at once with true.
                PageIds = new List<long>(new long[]{0});
                PageTitles = new List<string>(new string[]{ "LOCALIZE MyListings.0" });
                return await Task.FromResult(true);
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
