/*
 * Fills the inherited Listings collection with watched listings fetched through Factory, either a
 * page at a time by offset or for an explicit set of item ids, and refreshes or drops single
 * listings in place. Both list loaders set MaxRecords, replace NewListings with the fetched batch
 * and append that batch to Listings, so ClearPage must run before reloading from the start or
 * items repeat. GetListing reports its outcome through Result; the id-based loaders set LoadError
 * on failure while the paged loader throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using RalmeMex;
using Newtonsoft.Json;

namespace mp.Core.ViewModels
{
    public class WatchedListingsPageViewModel : PagedListingsPageViewModel
    {
        /// <summary>
        /// Kept out of JSON serialization; starts as the client held by ServiceLocator.Store.
        /// </summary>
        [JsonIgnore]
        public IApiClient Factory = ServiceLocator.Store;

        bool isLocal;
        public bool IsLocal { get => isLocal; set => isLocal = value; }

        bool isDirty;
        public bool IsDirty { get => isDirty; set => isDirty = value; }

        /// <summary>
        /// On OK, MaxRecords takes the server's total and the page is appended; any other status
        /// throws ApiException, so true is the only value returned.
        /// </summary>
        public async Task<bool> GetListings(string token, int first, int size, ApiOptions handler, CancellationToken ct)
        {
            var (code, data) = await Factory.FetchByCode(token, 0, handler, ct).GetListings(first, size).ConfigureAwait(false);

            if (code == HttpStatusCode.OK)
            {
                MaxRecords = data.TotalResults;
                NewListings = data.Items.Select(p => new ListItemModel(p)).ToList();
                Listings.AddRange(NewListings);
            }
            else
                throw new ApiException(code, "", false);

            return true;
        }

        /// <summary>
        /// Returns the requested ids the server did not send back, e.g. ids 5, 7, 9 with items 5
        /// and 9 returned gives 7; on a non-OK status LoadError is set and null is returned.
        /// MaxRecords comes from the caller here, not the server.
        /// </summary>
        public async Task<List<long>> GetListings(string token, IEnumerable<WatchItem> w, int maxrecords, ApiOptions handler, CancellationToken ct)
        {
            // Each WatchItem gives its item id; the same list is used below to find ids the server
            // did not return.
            var ids = w.Select(p => p.ItemId).ToList();
            var (code, data) = await Factory.FetchPage(token, 0, handler, ct).GetListingsByIds(ids).ConfigureAwait(false);

            if (code == HttpStatusCode.OK)
            {
                MaxRecords = maxrecords;
                NewListings = data.Items.Select(p => new ListItemModel(p)).ToList();
                Listings.AddRange(NewListings);

                var foundids = NewListings.Select(p => p.PKID).ToList();
                var missingids = ids.Except(foundids).ToList();

                return missingids;
            }

            LoadError = true;
            
            return null;
        }

        /// <summary>
        /// The IsLocal parameter shadows the property of the same name and chooses between an id
        /// batch query and a single item query.
        /// </summary>
        public async Task<Result> GetListing(string token, long itemid, ApiOptions handler, CancellationToken ct, bool IsLocal)
        {
            bool found = false;
            bool err = false;
            ListItem item = null;
            LoadError = false;

            if (IsLocal)
            {
                var (code, data) = await Factory.FetchPage(token, 0, handler, ct).GetListingsByIds(new List<long>() { itemid }).ConfigureAwait(false);
                
                if (code == HttpStatusCode.OK)
                {
                    // An OK reply with no items leaves found false, so the listing is removed
                    // below.
                    if (data.Items.Length > 0)
                    {
                        found = true;
                        item = data.Items[0];
                    }
                }
                else
                {
                    LoadError = true;
                    err = true;
                }
            }
            else
            {
                var (code, data) = await Factory.FetchByCode(token, 0, handler, ct).GetListingItem(itemid).ConfigureAwait(false);

                if (code == HttpStatusCode.OK)
                {
                    found = true;
                    item = data;
                }
                else if (code != HttpStatusCode.NotFound)
                {
                    LoadError = true;
                    err = true;
                }
            }

            // Only an existing entry is replaced; a found item not already in Listings is not
            // added, yet Changed is still returned.
            if ((found) && (!err))
            {
                // update
                var i = Listings.FindIndex(p => p.PKID == itemid);
                if (i >= 0)
                {
                   Listings[i] = new ListItemModel(item);
                }
                return WatchedListingsPageViewModel.Result.Changed;
            }
            else if ((!found) && (!err))
            {
                // remove from list
                Listings.RemoveAll(p => p.PKID == itemid);
                return WatchedListingsPageViewModel.Result.Removed;
            }

            return WatchedListingsPageViewModel.Result.Error;
        }

        public enum Result
        {
            None,
            Removed,
            Changed,
            Error
        }

        /// <summary>
        /// Empties both collections and zeroes MaxRecords so the next load starts fresh.
        /// </summary>
        public void ClearPage()
        {
            this.NewListings.Clear();
            this.Listings.Clear();
            this.MaxRecords = 0;
        }
    }
}
