/*
 * Declares two client contracts and no implementations. IRemoteClient runs a string request
 * asynchronously with ApiOptions and reports its endpoint, connection and readiness. IApiClient
 * has eleven methods, each returning a different client or request type. Every one of them takes a
 * version, optional ApiOptions and an optional CancellationToken, and some also take a base URL.
 */
using System.Threading;
using System.Threading.Tasks;

public interface IRemoteClient {
    /// <summary>
    /// The Task yields an int. Nothing declared here gives that number a meaning.
    /// </summary>
    Task<int> ExecuteAsync(ApiOptions options, string request);
    string GetEndpoint();
    bool IsConnected();
    bool IsReady();
}

public interface IApiClient {
    CategoryClient FetchItem(int version, ApiOptions options = null, CancellationToken cancellationToken = default);
    /// <summary>
    /// FetchList is the only method where callers may omit both baseUrl and version. The others
    /// that take a baseUrl require it.
    /// </summary>
    JobsApiClient FetchList(string baseUrl = "", int version = 0, ApiOptions options = null, CancellationToken cancellationToken = default);
    MarketplaceClient FetchPage(string baseUrl, int version, ApiOptions options = null, CancellationToken cancellationToken = default);
    ApiClient2 FetchById(int version, ApiOptions options = null, CancellationToken cancellationToken = default);
    ReferenceDataClient FetchDetails(int version, ApiOptions options = null, CancellationToken cancellationToken = default);
    SectionClient FetchSummary(int version, ApiOptions options = null, CancellationToken cancellationToken = default);
    ThreadsClient FetchByName(string baseUrl, int version, ApiOptions options = null, CancellationToken cancellationToken = default);
    TokenClient FetchFiltered(string baseUrl, int version, ApiOptions options = null, CancellationToken cancellationToken = default);
    MarketplaceApiClient FetchByCode(string baseUrl, int version, ApiOptions options = null, CancellationToken cancellationToken = default);
    PublicProfileRequest FetchRecord(int version, ApiOptions options = null, CancellationToken cancellationToken = default);
    SavedSearchClient FetchByTitle(string baseUrl, int version, ApiOptions options = null, CancellationToken cancellationToken = default);
}
