/*
 * Calls a set of account-recovery, version, config and feedback endpoints, each URL built by
 * appending a fixed path to the inherited BaseUrl and handed to the base request helpers. Some
 * posts pass the request object to PostJsonAsync and return only the status code. Others serialize
 * the request to a JSON string first and pass it to PostFormJsonAsync with
 * RequestDefaults.DefaultOptions, returning the status with a typed result. Query parameters are
 * built through HttpUtility.ParseQueryString so their values are URL-encoded.
 */
using Autofac;
using RalmeMex;
using Newtonsoft.Json;
using System;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using System.Web;

public class ApiClient2 : ApiClient
{
    /// <summary>
    /// Passes null as the base constructor's second argument and forwards the other parameters
    /// unchanged.
    /// </summary>
    public ApiClient2(HttpClient httpClient, int loginRetries = 0, ApiOptions options = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken)) : base(httpClient, null, loginRetries, options, cancellationToken)
    {
    }

    public async Task<HttpStatusCode> SendAccountRecoveryEmail(string email, EAccountRecoveryEmailType type)
    {
        var request = new AccountRecoveryRequest
        {                
            email = email,
            RecoveryEmailType = type
        };

        var url = BaseUrl + "forgot";
        // Only the response's StatusCode is used; any body is discarded.
        var result = await PostJsonAsync(url, request, null);

        return result.StatusCode;
    }

    public async Task<RawResponse> GetByQuery(string token)
    {
        // The empty collection's ToString URL-encodes each added pair, so a token containing '+'
        // or '/' survives in the query; e.g. "a+b" becomes "token=a%2bb".
        var collection = HttpUtility.ParseQueryString(string.Empty);
        collection.Add("token", token);
        var url = BaseUrl + "forgot/verify?" + collection;
        return await Get(url, null);
    }        

    public async Task<Tuple<HttpStatusCode, ResetPasswordResult>> ResetPassword(string token, string password)
    {
        var request = new ResetPasswordRequest
        {
            Token = token,
            Password = password
        };

        var url = BaseUrl + "forgot/reset";
        // Serialized here, whereas PostJsonAsync callers pass the object itself.
        var jsonStr = JsonConvert.SerializeObject(request);
        return await PostFormJsonAsync<ResetPasswordResult>(url, jsonStr, RequestDefaults.DefaultOptions, null);
    }

    public async Task<Tuple<HttpStatusCode, GetConstantsResult>> IsCancelled()
    {
        // Despite the method name, this reads the "constants" endpoint and returns its status with
        // the parsed GetConstantsResult.
        var url = BaseUrl + "constants";
        return await GetJsonAsync<GetConstantsResult>(url);
    }

    public async Task<Tuple<HttpStatusCode, int>> GetCount()
    {
        // Reads "minversion" and parses the body as an int.
        var url = BaseUrl + "minversion";
        return await GetJsonAsync<int>(url);
    }

    public async Task<Tuple<HttpStatusCode, VersionResult>> GetVersion(VersionRequest request)
    {
        var url = BaseUrl + "gameVersion";
        var jsonStr = JsonConvert.SerializeObject(request);
        return await PostFormJsonAsync<VersionResult>(url, jsonStr, RequestDefaults.DefaultOptions, null);
    }

    public async Task<HttpStatusCode> SubmitFeedback(FeedbackRequest request)
    {
        var url = BaseUrl + "feedback";
        var result = await PostJsonAsync(url, request, null);
        return result.StatusCode;
    }

    public async Task<Tuple<HttpStatusCode, Config>> GetConfig(PlatformType ptype)
    {
        var collection = HttpUtility.ParseQueryString(string.Empty);
        // The enum is sent as its integer value, not its name; a member with value 2 gives
        // "platformType=2".
        collection.Add("platformType", ((int)ptype).ToString());
        var url = BaseUrl + "config?" + collection;
        return await GetJsonAsync<Config>(url);
    }

    public async Task<HttpStatusCode> SubmitAppRating(AppRatingRequest request)
    {
        var url = BaseUrl + "app-rating";
        var result = await PostJsonAsync(url, request, null);
        return result.StatusCode;
    }
}
