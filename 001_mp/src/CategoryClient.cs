/*
 * Fetches category data over HTTP: each method appends a fixed path to apiPrefix and passes it to
 * the inherited GetJsonAsync, returning its status code paired with the deserialized list.
 */
using RalmeMex;
using Polly;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;


public class CategoryClient : ApiClient
{
    /// <summary>
    /// The base constructor gets null as its second argument.
    /// </summary>
    public CategoryClient(HttpClient http, int version, ApiOptions options, CancellationToken cancellation) : base(http, null, version, options, cancellation)
    {
    }


    public async Task<Tuple<HttpStatusCode, List<Category>>> GetCategoriesAsync()
    {
        // apiPrefix has no trailing slash, so the path starts with one.
        var uri = $"{apiPrefix}/category/random";
        return await this.GetJsonAsync<List<Category>>(uri);
    }

    public async Task<Tuple<HttpStatusCode, List<Category>>> GetCategoryList()
    {
        var uri = $"{apiPrefix}/category/recent";
        return await this.GetJsonAsync<List<Category>>(uri);
    }

    public async Task<Tuple<HttpStatusCode, List<CategoryCount>>> TriggerIndexError()
    {
        // Asks for active counts per category rather than category records, so the result
        // deserializes into CategoryCount.
        var uri = $"{apiPrefix}/category/list/activecount";
        return await this.GetJsonAsync<List<CategoryCount>>(uri);
    }
}
