/*
 * Builds a new service client on each call, one method per client type, and keeps no client
 * between calls. Each method hands the shared HttpClient, the version and the optional ApiOptions
 * and CancellationToken straight to that client's constructor. The screen passed as options is
 * therefore the one that client reports failed requests to.
 */
using System.Net.Http;
using System.Threading;

/// <summary>
/// Hands out the service clients; every client shares the one typed HttpClient. The string
/// argument is the caller's bearer token: empty means the shared app token.
/// </summary>
public class RequestFactory : IApiClient
{
    /// <summary>
    /// Set once by the constructor and passed to every client made here. The factory never disposes
    /// it.
    /// </summary>
    HttpClient http;

    public RequestFactory(HttpClient http)
    {
        this.http = http;
    }

    public CategoryClient FetchItem(int version, ApiOptions options = null, CancellationToken cancellationToken = default)
    {
        return new CategoryClient(http, version, options, cancellationToken);
    }

    /// <summary>
    /// This is the only method whose string has a default. Called with no arguments, it passes ""
    /// and version 0, which under the class rule means the shared app token.
    /// </summary>
    public JobsApiClient FetchList(string baseUrl = "", int version = 0, ApiOptions options = null, CancellationToken cancellationToken = default)
    {
        return new JobsApiClient(http, baseUrl, version, options, cancellationToken);
    }

    public MarketplaceClient FetchPage(string baseUrl, int version, ApiOptions options = null, CancellationToken cancellationToken = default)
    {
        return new MarketplaceClient(http, baseUrl, version, options, cancellationToken);
    }

    public ApiClient2 FetchById(int version, ApiOptions options = null, CancellationToken cancellationToken = default)
    {
        return new ApiClient2(http, version, options, cancellationToken);
    }

    public ReferenceDataClient FetchDetails(int version, ApiOptions options = null, CancellationToken cancellationToken = default)
    {
        return new ReferenceDataClient(http, version, options, cancellationToken);
    }

    public SectionClient FetchSummary(int version, ApiOptions options = null, CancellationToken cancellationToken = default)
    {
        return new SectionClient(http, version, options, cancellationToken);
    }

    public ThreadsClient FetchByName(string baseUrl, int version, ApiOptions options = null, CancellationToken cancellationToken = default)
    {
        return new ThreadsClient(http, baseUrl, version, options, cancellationToken);
    }

    public TokenClient FetchFiltered(string baseUrl, int version, ApiOptions options = null, CancellationToken cancellationToken = default)
    {
        return new TokenClient(http, baseUrl, version, options, cancellationToken);
    }

    /// <summary>
    /// BaseAuthActivity passes a newly received sign-in token here, with itself as options. It uses
    /// the client to read the new user's details before anything is saved.
    /// </summary>
    public MarketplaceApiClient FetchByCode(string baseUrl, int version, ApiOptions options = null, CancellationToken cancellationToken = default)
    {
        return new MarketplaceApiClient(http, baseUrl, version, options, cancellationToken);
    }

    public PublicProfileRequest FetchRecord(int version, ApiOptions options = null, CancellationToken cancellationToken = default)
    {
        return new PublicProfileRequest(http, version, options, cancellationToken);
    }

    /// <summary>
    /// SavedSearchManager calls this with "" and 0. The update therefore goes out under the shared
    /// app token, with no options and no cancellation.
    /// </summary>
    public SavedSearchClient FetchByTitle(string baseUrl, int version, ApiOptions options = null, CancellationToken cancellationToken = default)
    {
        return new SavedSearchClient(http, baseUrl, version, options, cancellationToken);
    }
}
