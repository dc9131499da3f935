/*
 * Fetches one page of listings through a remote service and appends it to the paged list state
 * inherited from PagedListingsPageViewModel. GetListings gets a core service from the client,
 * bound to the token and cancellation token, and calls GetMyListings with the paging, mode, sort
 * and filter values. On HTTP OK it records the page id and the total and expired counts, converts
 * the items to ListItemModel, and adds them to Listings. Any other status returns an empty list
 * and changes nothing, and exceptions pass through to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RalmeMex;

using System.Net;
using Newtonsoft.Json;

namespace mp.Core.ViewModels
{
    public class MyListingsPageViewModel : PagedListingsPageViewModel
    {
        public MyListingsViewMode CurrentViewMode;
        public MyListingsSortMode CurrentSortMode;
        public bool AllSelected;

        [JsonIgnore]
        public IApiClient Factory = ServiceLocator.Store;


        public MyListingsPageViewModel()
        {
            AllSelected = false;
        }


        public bool HasFilter
        {
            get
            {
                // True only when the filter has some non-whitespace text, so null, empty and blank
                // filters all count as no filter.
                return !string.IsNullOrWhiteSpace(TextFilterUpperCase);
            }
        }


        public async Task<Tuple<HttpStatusCode,List<ListItemModel>>> GetListings(string token, long pageid, int first, int size,
                    MyListingsViewMode viewmode, MyListingsSortMode sortmode, string textfilter, CancellationToken cancellationtoken)
        {
            try
            {
                var coreService = Factory.FetchByCode(token, 0, null, cancellationtoken);

                var response = await coreService.GetMyListings(pageid, first, size, viewmode, sortmode, textfilter);

                if (response.Item1 == HttpStatusCode.OK)
                {
                    PageId = pageid;
                    MaxRecords = response.Item2.TotalResults;
                    ExpiredRecords = response.Item2.TotalExpired;
                    // NewListings holds only this page, while Listings keeps growing with each
                    // successful call until ClearItems empties it.
                    NewListings = response.Item2.Items.Select(x => new ListItemModel(x)).ToList();

                    Listings.AddRange(NewListings);

                    return new Tuple<HttpStatusCode, List<ListItemModel>>(response.Item1, NewListings);
                }
                else
                {
                    // PageId, the counts and both lists are left as they were, so the caller gets
                    // its earlier state plus an empty page.
                    return new Tuple<HttpStatusCode, List<ListItemModel>>(response.Item1, new List<ListItemModel>());
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
