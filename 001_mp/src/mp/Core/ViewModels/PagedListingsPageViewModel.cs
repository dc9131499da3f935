/*
 * Base state for one page of a scrollable paged list: the listings loaded so far, the last page
 * fetched, server counts, selected ids, and scroll and end-of-list flags. Subclasses append
 * fetched items to NewListings and Listings, and ClearItems resets them before a fresh load.
 */
using System.Collections.Generic;


namespace mp.Core.ViewModels
{
    public class PagedListingsPageViewModel
    {
        public long PageId { get; set; }
        public int MaxRecords { get; set; }
        public int ExpiredRecords { get; set; }
        public List<ListItemModel> NewListings { get; set; }
        public List<ListItemModel> Listings { get; set; }
        public List<long> SelectedItems { get; set; }
        public bool ShowChecks { get; set; }
        public string TextFilterUpperCase { get; set; }
        public int ScrollPosition { get; set; }
        public bool EndOfListReached { get; set; }
        public bool LoadError { get; set; }


        public PagedListingsPageViewModel()
        {
            PageId = 0;
            MaxRecords = 0;
            ExpiredRecords = 0;
            NewListings = new List<ListItemModel>();
            Listings = new List<ListItemModel>();
            SelectedItems = new List<long>();
            ShowChecks = false;
            TextFilterUpperCase = "";
            // The scroll position starts at -1 rather than the default 0.
            ScrollPosition = -1;
            EndOfListReached = false;
            LoadError = false;
        }


        /// <summary>
        /// Resets the lists, counts and flags for a reload but keeps PageId, ShowChecks, the text
        /// filter and the scroll position. The selection is kept unless clearSelection is true, so
        /// checked items can outlast a refresh.
        /// </summary>
        public void ClearItems(bool clearSelection)
        {
            NewListings.Clear();
            Listings.Clear();
            if (clearSelection)
            {
                SelectedItems.Clear();
            }
            MaxRecords = 0;
            ExpiredRecords = 0;
            EndOfListReached = false;
            LoadError = false;
        }


        public void ClearSelection()
        {
            SelectedItems.Clear();
        }
    }
}
