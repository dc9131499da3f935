/*
 * Wraps token and account endpoints under apiPrefix. Most methods POST a URL-encoded form through
 * SendContentAsync, and the rest send a GET through Get. Each method turns the raw response into a
 * Tuple of the status code and a deserialized object. That object is null when parsing fails or,
 * where Sanitize runs, when the body parses to null. RefreshToken chains two of these calls and,
 * if the fallback succeeds, stores its access token with SetBearerToken.
 */
using RalmeMex;
using Newtonsoft.Json;
using Polly;
using System;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

public class TokenClient : ApiClient {

    /// <summary>
    /// Passed to every SendContentAsync and Get call in this class. Because it is a public mutable
    /// field, replacing it changes every later request.
    /// </summary>
    public HttpStatusCode[] ErrorStatusCodes = new HttpStatusCode[] { HttpStatusCode.BadRequest };

    public TokenClient(HttpClient httpClient, string accessToken, int retryCount, ApiOptions memberAccountInfoAPIClient, CancellationToken cancelToken) : base(httpClient, accessToken, retryCount, memberAccountInfoAPIClient, cancelToken) {
        // The base constructor has already run at this point, so any use it makes of
        // autoAuthenticate sees the inherited value rather than false.
        this.autoAuthenticate = false;
    }

    /// <summary>
    /// The form is built from the static authorityUrl and audienceUrl plus a fresh timestamp.
    /// ParseQueryString(string.Empty) gives a collection whose ToString URL-encodes each pair and
    /// joins them as "a=1&amp;b=2".
    /// </summary>
    public async Task<Tuple<HttpStatusCode, TokenResponse>> RequestClientToken() {
        var url = apiPrefix + "/QueryCheckTokenHaveService";
        var query = HttpUtility.ParseQueryString(string.Empty);
        query.Add("member_account_code", ApiClient.authorityUrl);
        query.Add("member_mobile", ApiClient.audienceUrl);
        query.Add("apiname", "QueryCheckTokenHaveService");
        query.Add("timestamp", TimestampHelper.GetTimestampToken());
        var body = query.ToString();

        RawResponse response = await SendContentAsync(url, body, RequestDefaults.b, this.ErrorStatusCodes);

        // If the content is not valid JSON, or parses to a JSON null, DeserializeObject or the
        // Sanitize call throws. The catch below then returns the status code with a null token.
        try {
            TokenResponse token = JsonConvert.DeserializeObject<TokenResponse>(response.Content);
            token.Sanitize();
            return new Tuple<HttpStatusCode, TokenResponse>(response.StatusCode, token);
        } catch (Exception) {
        }
        return new Tuple<HttpStatusCode, TokenResponse>(response.StatusCode, null);
    }

    /// <summary>
    /// The form fields carry username and password under the keys shown, next to the static
    /// authorityUrl and audienceUrl.
    /// </summary>
    public async Task<Tuple<HttpStatusCode, TokenResponse>> RequestPasswordToken(string username, string password, string reserved) {
        var url = apiPrefix + "/CheckMemberAccountStatusService";
        var query = HttpUtility.ParseQueryString(string.Empty);
        query.Add("member_account_code", username);
        query.Add("member_mobile", password);
        query.Add("device_key", ApiClient.authorityUrl);
        query.Add("app_id", ApiClient.audienceUrl);
        query.Add("notification_id", "member_mobile");
        query.Add("timestamp", TimestampHelper.GetTimestampToken());
        var body = query.ToString();
        RawResponse response = await SendContentAsync(url, body, RequestDefaults.b, this.ErrorStatusCodes);

        try {
            TokenResponse token = JsonConvert.DeserializeObject<TokenResponse>(response.Content);
            token.Sanitize();
            return new Tuple<HttpStatusCode, TokenResponse>(response.StatusCode, token);
        } catch (Exception) {
        }
        return new Tuple<HttpStatusCode, TokenResponse>(response.StatusCode, null);
    }

    /// <summary>
    /// The route suffix and one form key come from the same StringLookup entry. The timestamp
    /// argument goes in as its decimal string, so the default 0 sends "0". The server-side
    /// "timestamp" field is filled separately by TimestampHelper.
    /// </summary>
    public async Task<Tuple<HttpStatusCode, TokenResponse>> RequestExtendedToken(string key, string secret, string scope = "", long timestamp = 0, string nonce = "") {
        var url = apiPrefix + StringLookup.GetString(21855);
        var query = HttpUtility.ParseQueryString(string.Empty);
        query.Add("fodu_customer_code", key);
        query.Add(StringLookup.GetString(21855), secret);
        // Empty defaults still add their keys, so an omitted scope is sent as "fodu_phone=".
        query.Add("fodu_phone", scope);
        query.Add("fodu_dob_ticks", timestamp.ToString());
        query.Add("fodu_id_card", nonce);
        query.Add("member_account_code", ApiClient.authorityUrl);
        query.Add("member_mobile", ApiClient.audienceUrl);
        query.Add("timestamp", TimestampHelper.GetTimestampToken());
        var body = query.ToString();
        RawResponse response = await SendContentAsync(url, body, RequestDefaults.b, this.ErrorStatusCodes);

        try {
            TokenResponse token = JsonConvert.DeserializeObject<TokenResponse>(response.Content);
            token.Sanitize();
            return new Tuple<HttpStatusCode, TokenResponse>(response.StatusCode, token);
        } catch (Exception) {
        }
        return new Tuple<HttpStatusCode, TokenResponse>(response.StatusCode, null);
    }

    /// <summary>
    /// The code argument goes in the fodu_email field. ConfigureAwait(false) lets the parsing after
    /// the await run without the caller's synchronization context.
    /// </summary>
    public async Task<Tuple<HttpStatusCode, TokenResponse>> RequestTokenByCode(string code) {
        var url = apiPrefix + "/CreateMemberAccountWithEmailService";
        var query = HttpUtility.ParseQueryString(string.Empty);
        query.Add("fodu_email", code);
        query.Add("member_account_code", ApiClient.authorityUrl);
        query.Add("member_mobile", ApiClient.audienceUrl);
        query.Add("otp_code", "fodu_email");
        query.Add("timestamp", TimestampHelper.GetTimestampToken());
        var body = query.ToString();
        RawResponse response = await SendContentAsync(url, body, RequestDefaults.b, this.ErrorStatusCodes).ConfigureAwait(false);

        try {
            TokenResponse token = JsonConvert.DeserializeObject<TokenResponse>(response.Content);
            token.Sanitize();
            return new Tuple<HttpStatusCode, TokenResponse>(response.StatusCode, token);
        } catch (Exception) {
        }
        return new Tuple<HttpStatusCode, TokenResponse>(response.StatusCode, null);
    }

    public async Task<Tuple<HttpStatusCode, TokenResponse>> RequestBearerToken() {
        var url = apiPrefix + "/CheckExpiredMemberTokenService";
        // This route sends a GET with no body. A null deserialization result is returned as is.
        RawResponse response = await Get(url, this.ErrorStatusCodes).ConfigureAwait(false);
        // Because Sanitize is guarded by the null check, only malformed JSON or a throw inside
        // Sanitize reaches the catch.
        try {
            TokenResponse token = JsonConvert.DeserializeObject<TokenResponse>(response.Content);
            if (token != null) {
                token.Sanitize();
            }
            return new Tuple<HttpStatusCode, TokenResponse>(response.StatusCode, token);
        } catch (Exception) {
        }

        return new Tuple<HttpStatusCode, TokenResponse>(response.StatusCode, null);
    }

    public async Task<Tuple<HttpStatusCode, TokenResponse>> RefreshToken(string token) {
        // The token argument is not used by this first request. It is only passed to
        // RequestTokenByCode if the fallback runs.
        var result = await this.RequestBearerToken();

        // The fallback runs on 401, on 503, or on a parsed token whose Identity is zero or
        // negative. For example, a 200 with Identity 0 takes the fallback, while a 500 with a null
        // token does not.
        if (result.Item1 == HttpStatusCode.Unauthorized || (result.Item2 != null && result.Item2.Identity <= 0L) || result.Item1 == HttpStatusCode.ServiceUnavailable) {
            var queryTokenResult = await this.RequestTokenByCode(token).ConfigureAwait(false);
            // The fallback result is adopted only when it is a 200 with a non-empty Access_token.
            // Otherwise the first result is returned, so a 401 whose fallback fails still returns
            // the original 401.
            if (queryTokenResult.Item1 == HttpStatusCode.OK && queryTokenResult.Item2 != null && !string.IsNullOrEmpty(queryTokenResult.Item2.Access_token)) {
                // The bearer token is stored before the second Sanitize call, so the stored value
                // is the Access_token as RequestTokenByCode left it.
                this.SetBearerToken(queryTokenResult.Item2.Access_token);
                queryTokenResult.Item2.Sanitize();
                result = queryTokenResult;
            }
        }

        // A successful fallback replaces the first request's result.
        return result;
    }

    /// <summary>
    /// Unlike the token methods, this one sends its two values as GET query parameters and never
    /// calls Sanitize. A JSON null body therefore comes back as a null result without an exception.
    /// </summary>
    public async Task<Tuple<HttpStatusCode, QueryAccessTokenResult>> QueryAccessToken(string code, string verifier) {
        var url = apiPrefix + "/GetMemberPasswordService";
        var query = HttpUtility.ParseQueryString(string.Empty);
        query.Add("fodu_member_account_code", code);
        query.Add("fodu_member_password", verifier);
        // HttpUtility encoding turns a space in the verifier into "+" and escapes "&", so each
        // value stays inside its own parameter.
        url = url + "?" + query.ToString();

        RawResponse response = await Get(url, this.ErrorStatusCodes);

        try {
            QueryAccessTokenResult result = JsonConvert.DeserializeObject<QueryAccessTokenResult>(response.Content);
            return new Tuple<HttpStatusCode, QueryAccessTokenResult>(response.StatusCode, result);
        } catch (Exception) {
        }
        return new Tuple<HttpStatusCode, QueryAccessTokenResult>(response.StatusCode, null);
    }

    /// <summary>
    /// This is a parameterless GET whose result is not passed through Sanitize. Only invalid JSON
    /// produces the null returned below.
    /// </summary>
    public async Task<Tuple<HttpStatusCode, BTTokenResult>> RequestBTToken() {
        var url = apiPrefix + "/GetMemberBraintreeClientTokenService";
        RawResponse response = await Get(url, this.ErrorStatusCodes);

        try {
            BTTokenResult token = JsonConvert.DeserializeObject<BTTokenResult>(response.Content);
            return new Tuple<HttpStatusCode, BTTokenResult>(response.StatusCode, token);
        } catch (Exception) {
        }
        return new Tuple<HttpStatusCode, BTTokenResult>(response.StatusCode, null);
    }
}
