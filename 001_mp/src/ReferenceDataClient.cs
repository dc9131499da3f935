/// <summary>
/// Reference data service client.
/// </summary>
public class ReferenceDataClient : ApiClient
{
    /// <summary>
    /// Initializes a new reference data client.
    /// </summary>
    /// <param name="httpClient">Http Client instance.</param>
    /// <param name="timeoutSeconds">HTTP Client requests timeout in seconds.</param>
    /// <param name="requestsRetryPolicy">Http request retry policy.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    public ReferenceDataClient(System.Net.Http.HttpClient httpClient,
              int timeoutSeconds,
              ApiOptions requestsRetryPolicy,
              System.Threading.CancellationToken cancellationToken) : base(httpClient, null, timeoutSeconds, requestsRetryPolicy, cancellationToken)
    {
    }


    #region client methods

    /// <summary>
    /// Provides functionality for loading properties collection.
    /// </summary>
    public async System.Threading.Tasks.Task<System.Tuple<System.Net.HttpStatusCode, RalmeMex.PropertiesCollection>> GetPropertiesAsync()
    {
        // Routes are looked up by number at call time, so the URL is rebuilt on every call;
        // changing the number switches the endpoint without any compile-time check that the new
        // string fits the PropertiesCollection shape.
        var url = ApiClient.apiPrefix + StringLookup.GetString(20597);
        // The tuple carries the HTTP status next to the parsed value, so callers must check the
        // status before trusting the list, since a failed request may not yield usable data.
        return await this.GetJsonAsync<RalmeMex.PropertiesCollection>(url);
    }

    /// <summary>
    /// Provides functionality for loading a string list.
    /// </summary>
    public async System.Threading.Tasks.Task<System.Tuple<System.Net.HttpStatusCode, System.Collections.Generic.List<string>>> GetStringsAsync()
    {
        var url = ApiClient.apiPrefix + StringLookup.GetString(20601);
        return await this.GetJsonAsync<System.Collections.Generic.List<string>>(url);
    }

    /// <summary>
    /// Provides functionality for loading vehicle models.
    /// </summary>
    public new async System.Threading.Tasks.Task<System.Tuple<System.Net.HttpStatusCode, System.Collections.Generic.List<RalmeMex.VehicleModel>>> TriggerIndexError()
    {
        // This method hides a base member of the same name with new, so callers holding the object
        // as ApiClient reach the base member, not this vehicle model request.
        var url = ApiClient.apiPrefix + StringLookup.GetString(20560);
        return await this.GetJsonAsync<System.Collections.Generic.List<RalmeMex.VehicleModel>>(url);
    }

    /// <summary>
    /// Provides functionality for loading a string id list.
    /// </summary>
    public new async System.Threading.Tasks.Task<System.Tuple<System.Net.HttpStatusCode, System.Collections.Generic.List<RalmeMex.StringId>>> IsCancelled()
    {
        // Also hides a base member with new; only calls made through a ReferenceDataClient
        // reference fetch this string id list.
        var url = ApiClient.apiPrefix + StringLookup.GetString(20662);
        return await this.GetJsonAsync<System.Collections.Generic.List<RalmeMex.StringId>>(url);
    }
    /// <summary>
    /// Provides functionality for loading a string id list.
    /// </summary>
    public async System.Threading.Tasks.Task<System.Tuple<System.Net.HttpStatusCode, System.Collections.Generic.List<RalmeMex.StringId>>> GetStringIdsSecondAsync()
    {
        var url = ApiClient.apiPrefix + StringLookup.GetString(20620);
        return await this.GetJsonAsync<System.Collections.Generic.List<RalmeMex.StringId>>(url);
    }

    /// <summary>
    /// Provides functionality for loading a string id list.
    /// </summary>
    public async System.Threading.Tasks.Task<System.Tuple<System.Net.HttpStatusCode, System.Collections.Generic.List<RalmeMex.StringId>>> GetStringIdsThirdAsync()
    {
        var url = ApiClient.apiPrefix + StringLookup.GetString(20719);
        return await this.GetJsonAsync<System.Collections.Generic.List<RalmeMex.StringId>>(url);
    }

    /// <summary>
    /// Provides functionality for loading a string id list.
    /// </summary>
    public new async System.Threading.Tasks.Task<System.Tuple<System.Net.HttpStatusCode, System.Collections.Generic.List<RalmeMex.StringId>>> ResumeRequests()
    {
        // Also hides a base member with new, so the result depends on the static type of the
        // reference used by the caller.
        var url = ApiClient.apiPrefix + StringLookup.GetString(20676);
        return await this.GetJsonAsync<System.Collections.Generic.List<RalmeMex.StringId>>(url);
    }

    /// <summary>
    /// Provides functionality for loading a string id list.
    /// </summary>
    public async System.Threading.Tasks.Task<System.Tuple<System.Net.HttpStatusCode, System.Collections.Generic.List<RalmeMex.StringId>>> GetStringIdsFifthAsync()
    {
        var url = ApiClient.apiPrefix + StringLookup.GetString(20697);
        return await this.GetJsonAsync<System.Collections.Generic.List<RalmeMex.StringId>>(url);
    }

    /// <summary>
    /// Provides functionality for loading regions.
    /// </summary>
    public async System.Threading.Tasks.Task<System.Tuple<System.Net.HttpStatusCode, System.Collections.Generic.List<RalmeMex.Region>>> GetRegionsAsync(int id)
    {
        // The id is formatted into the route with the current culture's integer formatting; the
        // format string must contain a {0} placeholder, or the id is silently dropped and every
        // country returns the same regions.
        var url = ApiClient.apiPrefix + string.Format(StringLookup.GetString(21296), id);
        return await this.GetJsonAsync<System.Collections.Generic.List<RalmeMex.Region>>(url);
    }

    /// <summary>
    /// Provides functionality for loading localities.
    /// </summary>
    public async System.Threading.Tasks.Task<System.Tuple<System.Net.HttpStatusCode, System.Collections.Generic.List<RalmeMex.Locality>>> GetLocalitiesAsync(int regionId)
    {
        // Like the region lookup, the route text must hold exactly one {0} placeholder; an extra
        // placeholder such as {1} makes string.Format throw a FormatException before any request
        // is sent.
        var url = ApiClient.apiPrefix + string.Format(StringLookup.GetString(21278), regionId);
        return await this.GetJsonAsync<System.Collections.Generic.List<RalmeMex.Locality>>(url);
    }

    /// <summary>
    /// Provides functionality for loading a string id list.
    /// </summary>
    public async System.Threading.Tasks.Task<System.Tuple<System.Net.HttpStatusCode, System.Collections.Generic.List<RalmeMex.StringId>>> GetStringIdsSixthAsync()
    {
        // Each of these string id methods differs only in its route number; they all share one
        // element type, so mixing up two numbers still compiles and deserializes without error.
        var url = ApiClient.apiPrefix + StringLookup.GetString(21369);
        return await this.GetJsonAsync<System.Collections.Generic.List<RalmeMex.StringId>>(url);
    }

    /// <summary>
    /// Provides functionality for loading a string id list.
    /// </summary>
    public async System.Threading.Tasks.Task<System.Tuple<System.Net.HttpStatusCode, System.Collections.Generic.List<RalmeMex.StringId>>> GetStringIdsSeventhAsync()
    {
        var url = ApiClient.apiPrefix + StringLookup.GetString(21320);
        return await this.GetJsonAsync<System.Collections.Generic.List<RalmeMex.StringId>>(url);
    }

    /// <summary>
    /// Provides functionality for loading a string id list.
    /// </summary>
    public async System.Threading.Tasks.Task<System.Tuple<System.Net.HttpStatusCode, System.Collections.Generic.List<RalmeMex.StringId>>> GetStringIdsEighthAsync()
    {
        var url = ApiClient.apiPrefix + StringLookup.GetString(21423);
        return await this.GetJsonAsync<System.Collections.Generic.List<RalmeMex.StringId>>(url);
    }

    /// <summary>
    /// Provides functionality for loading a string id list.
    /// </summary>
    public async System.Threading.Tasks.Task<System.Tuple<System.Net.HttpStatusCode, System.Collections.Generic.List<RalmeMex.StringId>>> GetStringIdsNinthAsync()
    {
        var url = ApiClient.apiPrefix + StringLookup.GetString(21437);
        return await this.GetJsonAsync<System.Collections.Generic.List<RalmeMex.StringId>>(url);
    }

    /// <summary>
    /// Provides functionality for loading price values for a price target.
    /// </summary>
    public async System.Threading.Tasks.Task<System.Tuple<System.Net.HttpStatusCode, System.Collections.Generic.List<long>>> GetPriceValuesAsync(RalmeMex.PriceFor priceFor)
    {
        // The enum is formatted by its member name, not its numeric value, so renaming a PriceFor
        // member changes the requested route; a value with no named member is formatted as its
        // number instead.
        var url = ApiClient.apiPrefix + string.Format(StringLookup.GetString(21384), priceFor);
        // Prices are parsed as 64-bit integers, so any fractional value in the response does not
        // fit this list type.
        return await this.GetJsonAsync<System.Collections.Generic.List<long>>(url);
    }

    /// <summary>
    /// Provides functionality for loading a string id list.
    /// </summary>
    public async System.Threading.Tasks.Task<System.Tuple<System.Net.HttpStatusCode, System.Collections.Generic.List<RalmeMex.StringId>>> GetStringIdsTenthAsync()
    {
        var url = ApiClient.apiPrefix + StringLookup.GetString(21490);
        return await this.GetJsonAsync<System.Collections.Generic.List<RalmeMex.StringId>>(url);
    }

    /// <summary>
    /// Provides functionality for loading a string id list.
    /// </summary>
    public async System.Threading.Tasks.Task<System.Tuple<System.Net.HttpStatusCode, System.Collections.Generic.List<RalmeMex.StringId>>> GetStringIdsEleventhAsync()
    {
        var url = ApiClient.apiPrefix + StringLookup.GetString(21462);
        return await this.GetJsonAsync<System.Collections.Generic.List<RalmeMex.StringId>>(url);
    }

    /// <summary>
    /// Provides functionality for loading a string id list.
    /// </summary>
    public async System.Threading.Tasks.Task<System.Tuple<System.Net.HttpStatusCode, System.Collections.Generic.List<RalmeMex.StringId>>> GetStringIdsTwelfthAsync()
    {
        var url = ApiClient.apiPrefix + StringLookup.GetString(21024);
        return await this.GetJsonAsync<System.Collections.Generic.List<RalmeMex.StringId>>(url);
    }
    #endregion
}
