/*
 * Base state for a view that switches between several listing pages, each with an id and a title,
 * and tracks the current page, check mode and scroll position. GetPages and GetListings are
 * virtual and by default just complete with true, so subclasses override only what they need.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace mp.Core.ViewModels
{
    public class PagedListingsViewModel
    {
        public List<long> PageIds { get; set; }
        public List<string> PageTitles { get; set; }
        public long CurrentPageId;
        public bool ShowChecks;
        public int CurrentPageIndex;
        public int ScrollPosition;


        public PagedListingsViewModel()
        {
            CurrentPageIndex = 0;
            PageIds = new List<long>();
            PageTitles = new List<string>();
            CurrentPageId = 0;
            ShowChecks = false;
            ScrollPosition = -1;
        }


        public virtual Task<bool> GetPages(string token)
        {
            return Task.FromResult(true);
        }


        public virtual Task<bool> GetListings(string token, long pageid, int first, int size)
        {
            return Task.FromResult(true);
        }
    }
}
