/*
 * Posts a JSON array of user IDs to a profile endpoint and returns the HTTP status code together
 * with the parsed profiles.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using RalmeMex;
using Newtonsoft.Json;

public class PublicProfileRequest : ApiClient
{

    public PublicProfileRequest(System.Net.Http.HttpClient httpClient, int requestFlags, ApiOptions options, System.Threading.CancellationToken cancellationToken) : base(httpClient, default, requestFlags, options, cancellationToken) { }

    public async Task<System.Tuple<System.Net.HttpStatusCode, UserPublicProfiles>> GetProfilesAsync(string[] userIds)
    {
        // The URL is the inherited prefix plus a path looked up in StringLookup's table, and the
        // ID array goes as a single serialized JSON string.
        var url = apiPrefix + StringLookup.GetString(22848); return await PostFormJsonAsync<UserPublicProfiles>(url, JsonConvert.SerializeObject(userIds), RequestDefaults.DefaultOptions, null);
    }
}
