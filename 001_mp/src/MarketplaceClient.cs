/*
 * Wraps a set of marketplace web-API calls as async methods on top of the ApiClient base class.
 * Each method builds a URL by filling a looked-up format string with BaseUrl and its arguments,
 * sometimes adding an encoded query string, then hands it to a base or uploader helper.
 * Body-carrying calls serialize their argument to JSON with Newtonsoft.Json first. Callers get the
 * HTTP status code, usually paired with a deserialized result that can be null. Every URL piece
 * except BaseUrl and the arguments comes from StringLookup, so the format placeholders must match
 * the arguments each call passes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Autofac;
using Newtonsoft.Json;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web;
using System.Net;
using RalmeMex;

/// <summary>
/// The class holds no state of its own; BaseUrl, the request helpers and GetBearerToken all come
/// from ApiClient.
/// </summary>
public class MarketplaceClient : ApiClient
{
    /// <summary>
    /// Forwards every argument unchanged to the base constructor, so the HttpClient, endpoint,
    /// mode, options and cancellation token are all held by ApiClient.
    /// </summary>
    public MarketplaceClient(HttpClient httpClient, string endpoint = null, int mode = 0, ApiOptions options = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken)) : base(httpClient, endpoint, mode, options, cancellationToken)
    {
    }

    /// <summary>
    /// Unlike most methods here, this one calls Get and deserializes the body itself rather than
    /// using GetJsonAsync.
    /// </summary>
    async public Task<Tuple<HttpStatusCode, ListingResults>> SearchListings(int page, int pageSize, bool includeInactive, bool includeHidden, int offset, int limit, int category, SortMode sort, SearchFilters filters)
    {
        // ParseQueryString on an empty string gives an empty collection whose ToString joins the
        // added pairs with & and URL-encodes each key and value.
        var query = HttpUtility.ParseQueryString(string.Empty);
        query.Add(StringLookup.GetString(27983), page.ToString());
        query.Add(StringLookup.GetString(27977), pageSize.ToString());
        // bool.ToString yields the capitalised words "True" and "False", so passing false for
        // includeInactive sends the value False.
        query.Add(StringLookup.GetString(27988), includeInactive.ToString());
        query.Add(StringLookup.GetString(28070), includeHidden.ToString());
        query.Add(StringLookup.GetString(28072), offset.ToString());
        query.Add(StringLookup.GetString(28092), limit.ToString());
        query.Add(StringLookup.GetString(28046), category.ToString());
        // The sort mode goes out as its underlying integer, so a SortMode member whose value is 3
        // is sent as "3", not as its name.
        query.Add(StringLookup.GetString(28048), ((int)sort).ToString());
        // The filter part is appended after the encoded query and the looked-up separator, so
        // ToQueryString produces its own encoding.
        var url = $"{BaseUrl}{StringLookup.GetString(28057)}{query}{StringLookup.GetString(28143)}{filters.ToQueryString(StringLookup.GetString(28141))}";
        var response = await Get(url);

        // Only a 200 response is parsed; any other status skips straight to the final return.
        if (response.StatusCode == HttpStatusCode.OK)
        {
            // A body that fails to deserialize is swallowed, so control falls through and the
            // caller receives OK with a null result, which is indistinguishable from a non-OK call
            // except by the status.
            try
            {
                var results = JsonConvert.DeserializeObject<ListingResults>(response.Content);
                return new Tuple<HttpStatusCode, ListingResults>(HttpStatusCode.OK, results);
            }
            catch (Exception)
            {
            }
        }

        // Reached for every non-OK status and for an OK body that could not be parsed; the second
        // item is always null here.
        return new Tuple<HttpStatusCode, ListingResults>(response.StatusCode, null);
    }

    /// <summary>
    /// Follows the same manual Get-then-parse pattern as SearchListings, including returning the
    /// status with a null detail when parsing throws.
    /// </summary>
    public async Task<Tuple<HttpStatusCode, ItemDetail>> GetItemDetail(long itemId, int version)
    {
        var query = HttpUtility.ParseQueryString(string.Empty);
        query.Add(StringLookup.GetString(28139), version.ToString());
        // The looked-up format receives BaseUrl, the item id and the already-encoded query as its
        // three arguments.
        var url = string.Format(StringLookup.GetString(28147), BaseUrl, itemId, query.ToString());
        var response = await Get(url);

        if (response.StatusCode == HttpStatusCode.OK)
        {
            try
            {
                var detail = JsonConvert.DeserializeObject<ItemDetail>(response.Content);
                return new Tuple<HttpStatusCode, ItemDetail>(response.StatusCode, detail);
            }
            catch (Exception)
            {
            }
        }

        return new Tuple<HttpStatusCode, ItemDetail>(response.StatusCode, null);
    }

    /// <summary>
    /// Result parsing and the status pairing are left entirely to the base GetJsonAsync.
    /// </summary>
    public async Task<Tuple<HttpStatusCode, ListingDefinition>> GetListing(long listingId)
    {
        var url = string.Format(StringLookup.GetString(28111), BaseUrl, listingId);
        return await GetJsonAsync<ListingDefinition>(url);
    }

    /// <summary>
    /// The listing id, amount and duration travel as query parameters rather than inside the path.
    /// </summary>
    public async Task<Tuple<HttpStatusCode, ListingPricing>> GetListingPricing(long listingId, long amount, int duration)
    {
        var query = HttpUtility.ParseQueryString(string.Empty);
        query.Add(StringLookup.GetString(27684), listingId.ToString());
        query.Add(StringLookup.GetString(27690), amount.ToString());
        query.Add(StringLookup.GetString(27711), duration.ToString());

        // The format gets only two arguments here, BaseUrl and the encoded query, unlike the
        // id-in-path calls.
        var url = string.Format(StringLookup.GetString(27654), BaseUrl, query.ToString());
        return await GetJsonAsync<ListingPricing>(url);
    }

    /// <summary>
    /// Same query-building shape as GetListingPricing, with the account id, charge id and quantity
    /// as the three parameters.
    /// </summary>
    public async Task<Tuple<HttpStatusCode, BillingResult>> GetBilling(long accountId, long chargeId, int quantity)
    {
        var query = HttpUtility.ParseQueryString(string.Empty);
        query.Add(StringLookup.GetString(27674), accountId.ToString());
        query.Add(StringLookup.GetString(27744), chargeId.ToString());
        query.Add(StringLookup.GetString(27765), quantity.ToString());

        var url = string.Format(StringLookup.GetString(27772), BaseUrl, query.ToString());
        return await GetJsonAsync<BillingResult>(url);
    }
    
    public async Task<Tuple<HttpStatusCode, ValidateResults>> ValidateListing(ListingDefinition definition)
    {      
        var url = string.Format(StringLookup.GetString(27730), BaseUrl);
        // A fresh DefaultContractResolver overrides any resolver set in
        // JsonConvert.DefaultSettings for this call, so member names are written as declared in C#
        // unless attributes rename them.
        var settings = new JsonSerializerSettings {ContractResolver = new Newtonsoft.Json.Serialization.DefaultContractResolver()};
        var json = JsonConvert.SerializeObject(definition, settings);
        return await PostFormJsonAsync<ValidateResults>(url, json, RequestDefaults.DefaultOptions);
    }
    
    public async Task<Tuple<HttpStatusCode, PhotoSpecs>> GetPhotoSpecs(long listingId, long photoId)
    {
        var query = HttpUtility.ParseQueryString(string.Empty);
        query.Add(StringLookup.GetString(27821), listingId.ToString());
        query.Add(StringLookup.GetString(27827), photoId.ToString());

        var url = string.Format(StringLookup.GetString(27832), BaseUrl, query.ToString());
        return await GetJsonAsync<PhotoSpecs>(url);
    }
    
    /// <summary>
    /// Serializes the definition exactly as ValidateListing does, so the two calls send the same
    /// JSON shape to different looked-up URLs.
    /// </summary>
    public async Task<Tuple<HttpStatusCode, CreateOrUpdateResult>> SaveListing(ListingDefinition definition)
    {      
        var url = string.Format(StringLookup.GetString(27805), BaseUrl);
        var settings = new JsonSerializerSettings {ContractResolver = new Newtonsoft.Json.Serialization.DefaultContractResolver()};
        var json = JsonConvert.SerializeObject(definition, settings);
        return await PostFormJsonAsync<CreateOrUpdateResult>(url, json, RequestDefaults.DefaultOptions);
    }
    
    public async Task<Tuple<HttpStatusCode, UploadPhotoResult>> UploadPhoto(long listingId, string fileName, string contentType, System.Net.UploadProgressChangedEventHandler progressHandler, System.Net.UploadFileCompletedEventHandler completedHandler)
    {
        // The listing id is placed into the URL by the format, not sent as a form field.
        var url = string.Format(StringLookup.GetString(27872), BaseUrl, listingId);
        // The upload goes through FileUploader instead of the base request methods, so the bearer
        // token is fetched and passed explicitly; the progress and completion handlers are handed
        // straight through.
        return await FileUploader.UploadFileAsync<UploadPhotoResult>(url, GetBearerToken(), fileName, contentType, progressHandler, completedHandler);
    }
    
    public async Task<Tuple<HttpStatusCode, UploadPhotoResult>> UploadPhotoData(long listingId, byte[] data, string fileName, System.Net.UploadProgressChangedEventHandler progressHandler, System.Net.UploadFileCompletedEventHandler completedHandler)
    {
        var url = string.Format(StringLookup.GetString(27897), BaseUrl, listingId);
        // Sends an in-memory byte array instead of a file path; fileName is still passed along
        // with the data.
        return await FileUploader.UploadBytesAsync<UploadPhotoResult>(url, GetBearerToken(), data, fileName, progressHandler, completedHandler);
    }
    
    public async Task<HttpStatusCode> UpdateListingStatus(long listingId, int status, int reason)
    {
        // Status and reason are integers baked into the URL, so the request body is just an empty
        // string.
        var url = string.Format(StringLookup.GetString(27858), BaseUrl, listingId, status, reason);
        // Only the status code is returned; whatever body the server sends back is discarded.
        var response = await SendContentAsync(url, "", RequestDefaults.DefaultOptions);
        
        return response.StatusCode;
    }
    
    public async Task<Tuple<HttpStatusCode, ListingPhotoDeleteResult>> DeletePhoto(long listingId, int photoIndex)
    {
        // photoIndex is an int position, unlike the long ids used elsewhere, and goes into the URL
        // alongside the listing id.
        var url = string.Format(StringLookup.GetString(28472), BaseUrl, listingId, photoIndex);
        return await DeleteJsonAsync<ListingPhotoDeleteResult>(url);
    }
    
    public async Task<HttpStatusCode> CancelListing(long listingId, int reason)
    {
        // Like UpdateListingStatus, every argument sits in the URL and an empty body is sent.
        var url = string.Format(StringLookup.GetString(28445), BaseUrl, listingId, reason);
        var response = await SendContentAsync(url, "", RequestDefaults.DefaultOptions);
        
        return response.StatusCode;
    }
    
    public async Task<Tuple<HttpStatusCode, Rights>> GetRights(long listingId)
    {
        var url = string.Format(StringLookup.GetString(28487), BaseUrl, listingId);
        return await GetJsonAsync<Rights>(url);
    }
    
    /// <summary>
    /// A List&lt;long&gt; serializes to a plain JSON array, for example ids 5 and 9 give [5,9].
    /// </summary>
    public async Task<Tuple<HttpStatusCode, ListingResults>> GetListingsByIds(List<long> ids)
    {
        var url = string.Format(StringLookup.GetString(28496), BaseUrl);
        var json = JsonConvert.SerializeObject(ids);
        return await PostFormJsonAsync<ListingResults>(url, json, RequestDefaults.DefaultOptions);
    }
    
    /// <summary>
    /// EndListing and RenewListing share this empty-body, status-only shape and differ only in the
    /// looked-up URL.
    /// </summary>
    public async Task<HttpStatusCode> EndListing(long listingId)
    {
        var url = string.Format(StringLookup.GetString(28591), BaseUrl, listingId);
        var response = await SendContentAsync(url, "", RequestDefaults.DefaultOptions);
        
        return response.StatusCode;
    }
    
    public async Task<HttpStatusCode> RenewListing(long listingId)
    {
        var url = string.Format(StringLookup.GetString(28601), BaseUrl, listingId);
        var response = await SendContentAsync(url, "", RequestDefaults.DefaultOptions);
        
        return response.StatusCode;
    }
    
    /// <summary>
    /// The whole list is serialized as one JSON array and sent in a single request.
    /// </summary>
    public async Task<HttpStatusCode> AddWatchItems(List<WatchItem> items)
    {
        var url = string.Format(StringLookup.GetString(28561), BaseUrl);
        var json = JsonConvert.SerializeObject(items);
        var response = await SendContentAsync(url, json, RequestDefaults.DefaultOptions);
        
        return response.StatusCode;
    }
    
    /// <summary>
    /// Identical to AddWatchItems apart from the looked-up URL.
    /// </summary>
    public async Task<HttpStatusCode> UpdateWatchItems(List<WatchItem> items)
    {
        var url = string.Format(StringLookup.GetString(28650), BaseUrl);
        var json = JsonConvert.SerializeObject(items);
        var response = await SendContentAsync(url, json, RequestDefaults.DefaultOptions);
        
        return response.StatusCode;
    }
    
    /// <summary>
    /// Uses the base Delete helper and, like the other status-only calls, ignores any response
    /// body.
    /// </summary>
    public async Task<HttpStatusCode> DeleteListing(long listingId)
    {
        var url = string.Format(StringLookup.GetString(28609), BaseUrl, listingId);
        var response = await Delete(url);
        
        return response.StatusCode;
    }
    
    public async Task<Tuple<HttpStatusCode, MultiListingActionResult>> ProcessListingBatch(List<long> ids)
    {
        var url = string.Format(StringLookup.GetString(28625), BaseUrl);
        // The id list is copied into an array inside a MultiListingRequest wrapper, so the JSON is
        // an object with an Items member rather than a bare array.
        var request = new MultiListingRequest {Items = ids.ToArray()};
        var json = JsonConvert.SerializeObject(request);
        return await PostFormJsonAsync<MultiListingActionResult>(url, json, RequestDefaults.DefaultOptions);
    }
    
    /// <summary>
    /// Carries no arguments at all; the URL format gets only BaseUrl and the body is empty.
    /// </summary>
    public async Task<HttpStatusCode> ResetWatchList()
    {
        var url = string.Format(StringLookup.GetString(28206), BaseUrl);
        var response = await SendContentAsync(url, "", RequestDefaults.DefaultOptions);
        
        return response.StatusCode;
    }
    
    public async Task<Tuple<HttpStatusCode, MultiListingActionResult>> ProcessListingBatchWithAuth(List<long> ids)
    {
        var url = string.Format(StringLookup.GetString(28216), BaseUrl);
        // Differs from ProcessListingBatch only by its URL and by setting PaymentAuth to
        // EPaymentAuth.Supported in the request.
        var request = new MultiListingRequest {Items = ids.ToArray(), PaymentAuth = EPaymentAuth.Supported};
        var json = JsonConvert.SerializeObject(request);
        return await PostFormJsonAsync<MultiListingActionResult>(url, json, RequestDefaults.DefaultOptions);
    }
    
    public async Task<Tuple<HttpStatusCode, ApiResult>> RelistAllListings()
    {
        var url = string.Format(StringLookup.GetString(28181), BaseUrl);
        // The request carries no ids, only the PaymentAuth flag set to Supported.
        var request = new RelistAllRequest {PaymentAuth = EPaymentAuth.Supported};
        var json = JsonConvert.SerializeObject(request);
        return await PostFormJsonAsync<ApiResult>(url, json, RequestDefaults.DefaultOptions);
    }
    
    public async Task<Tuple<HttpStatusCode, ListingUserInfo>> GetListingUserInfo(long userId)
    {
        var url = string.Format(StringLookup.GetString(28271), BaseUrl, userId);
        return await GetJsonAsync<ListingUserInfo>(url);
    }
    
    public async Task<Tuple<HttpStatusCode, ItemMiniData>> GetItemMiniData(long itemId, long version)
    {
        // Both the item id and version are formatted into the URL, whereas GetItemDetail sends its
        // version as a query parameter.
        var url = string.Format(StringLookup.GetString(28230), BaseUrl, itemId, version);
        return await GetJsonAsync<ItemMiniData>(url);
    }

    public async Task<Tuple<HttpStatusCode, PremiumOptionsStatusResult>> GetPremiumOptionsStatus(long listingId)
    {
        var url = string.Format(StringLookup.GetString(28325), BaseUrl, listingId);
        return await GetJsonAsync<PremiumOptionsStatusResult>(url);
    }
    
    public async Task<Tuple<HttpStatusCode, PremiumOptionsStatusResult>> SetPremiumOptions(long listingId, EPremiumOption[] options)
    {
        // The options array is wrapped in a PremiumOptionsRequest, and the reply is parsed as the
        // same PremiumOptionsStatusResult type that GetPremiumOptionsStatus returns.
        var request = new PremiumOptionsRequest {Options = options};
        var url = string.Format(StringLookup.GetString(28294), BaseUrl, listingId);
        return await PostFormJsonAsync<PremiumOptionsStatusResult>(url, JsonConvert.SerializeObject(request), RequestDefaults.DefaultOptions);
    }
    
    /// <summary>
    /// The defaults are still sent when unchanged, so a call without minId or maxId transmits -1
    /// for both and a limit of 10.
    /// </summary>
    public async Task<Tuple<HttpStatusCode, SearchSuggestionsResult>> GetSearchSuggestions(string searchQuery, long minId = -1, long maxId = -1, int limit = 10)
    {
        var query = HttpUtility.ParseQueryString(string.Empty);
        // The search text is URL-encoded by the collection when it is turned into a string, so
        // spaces and symbols in it are escaped.
        query.Add(StringLookup.GetString(28391), searchQuery);
        query.Add(StringLookup.GetString(28389), limit.ToString());
        query.Add(StringLookup.GetString(28394), minId.ToString());
        query.Add(StringLookup.GetString(28400), maxId.ToString());

        var url = string.Format(StringLookup.GetString(28357), BaseUrl, query.ToString());
        return await GetJsonAsync<SearchSuggestionsResult>(url);
    }
    
    public async Task<Tuple<HttpStatusCode, ListingResults>> GetRecentListings(int count = 4)
    {
        var query = HttpUtility.ParseQueryString(string.Empty);
        // count defaults to 4 and is sent as a query value, for example "4".
        query.Add(StringLookup.GetString(20771), count.ToString());
        var url = string.Format(StringLookup.GetString(20781), BaseUrl, query.ToString());
        return await GetJsonAsync<ListingResults>(url);
    }

    /// <summary>
    /// All four ids and both paging values are always added, so every one of them appears in the
    /// query even when zero.
    /// </summary>
    public async Task<Tuple<HttpStatusCode, ListingResults>> GetListingsPage(long firstId, long secondId, long thirdId, long fourthId, int pageIndex, int pageSize)
    {
        var query = HttpUtility.ParseQueryString(string.Empty);
        query.Add(StringLookup.GetString(20738), firstId.ToString());
        query.Add(StringLookup.GetString(20746), secondId.ToString());
        query.Add(StringLookup.GetString(20753), thirdId.ToString());
        query.Add(StringLookup.GetString(20760), fourthId.ToString());
        query.Add(StringLookup.GetString(20842), pageIndex.ToString());
        query.Add(StringLookup.GetString(20849), pageSize.ToString());
        var url = string.Format(StringLookup.GetString(20856), BaseUrl, query.ToString());
        return await GetJsonAsync<ListingResults>(url);
    }
}
