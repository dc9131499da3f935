/*
 * Wraps the saved-search endpoint under BaseUrl, making each operation a single call to an
 * inherited ApiClient helper. Some calls return the status code with deserialized JSON, and others
 * return a RawResponse holding the raw body. Request bodies are objects serialized with
 * Newtonsoft.Json, and every route is built from search_url.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using RalmeMex;
using Newtonsoft.Json;

public class SavedSearchClient : ApiClient
{
    const string SAVED_SEARCH_ENDPOINT = "/v3/savedsearch";

    /// <summary>
    /// Recomputed on each access, so later calls see any change to BaseUrl.
    /// </summary>
    string search_url
    {
        get
        {
            return BaseUrl + SAVED_SEARCH_ENDPOINT;
        }
    }
    
    public SavedSearchClient(HttpClient client, string deviceId = null, int userId = 0, ApiOptions store = null, CancellationToken cancellationToken = default) : base(client, deviceId, userId, store, cancellationToken)
    {
    }

    public async Task<Tuple<HttpStatusCode, List<SavedSearch>>> GetSavedSearches()
    {
        return await GetJsonAsync<List<SavedSearch>>(search_url);
    }

    public async Task<RawResponse> GetSearchResultsById(int id)
    {
        NameValueCollection qscoll = HttpUtility.ParseQueryString(String.Empty);
        qscoll.Add("ID", id.ToString());
        string uri = $"{search_url}/{id}";

        return await Delete(uri, null);
    }

    /// <summary>
    /// Only LastResultID goes in the JSON body, sent to the per-id route, e.g. id 7 targets
    /// search_url + "/7".
    /// </summary>
    public async Task<RawResponse> UpdateSavedSearch(int id, long last_result)
    {
        var uri = $"{search_url}/{id}";

        var update = new UpdateSavedSearchRequest
        {
            LastResultID = last_result
        };

        return await SendContentAsync(uri, JsonConvert.SerializeObject(update), RequestDefaults.DefaultOptions, null, null, null, null);
    }

    /// <summary>
    /// Serializes the whole SavedSearch as the body and posts it to the collection route itself,
    /// with no id suffix.
    /// </summary>
    public async Task<Tuple<HttpStatusCode, SimpleBooleanResult>> CreateSavedSearch(SavedSearch search)
    {
        return await PostFormJsonAsync<SimpleBooleanResult>(search_url, JsonConvert.SerializeObject(search), RequestDefaults.DefaultOptions, null);
    }

    public async Task<RawResponse> GetSearchStatus()
    {
        return await Delete(search_url, null);
    }
}
