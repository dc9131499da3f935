/*
 * Fetches the for-sale sections from a v2 endpoint and returns the HTTP status with the
 * deserialized list.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using RalmeMex;
using Newtonsoft.Json;

public class SectionClient : ApiClient
{
    /// <summary>
    /// Passes null as the device id to the base client.
    /// </summary>
    public SectionClient(HttpClient client, int userId, ApiOptions store, CancellationToken cancellationToken) : base(client, null, userId, store, cancellationToken)
    {
    }

    public async Task<Tuple<HttpStatusCode, List<Section>>> GetSections()
    {
        var endpoint = BaseUrl + "/v2/forsalesections";
        return await GetJsonAsync<List<Section>>(endpoint);
    }
}
