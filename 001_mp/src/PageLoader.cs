using System.Threading.Tasks;
using mp.Core.Models;

/// <summary>
/// Owns the reference-data cache that the formatter and the screens read. ExecuteAsync loads it
/// from the server when the request is empty, otherwise restores it from that serialized blob.
/// </summary>
public class PageLoader : IRemoteClient
{
    IApiClient clientFactory;
    bool loading;

    public PageLoader(IApiClient clientFactory)
    {
        this.clientFactory = clientFactory;
        Cache = new Cache(clientFactory);
    }

    public Cache Cache { get; private set; }

    /// <summary>
    /// 1 when the cache was loaded or restored, 2 when a load was already running, -1 when the
    /// load did not complete.
    /// </summary>
    public async Task<int> ExecuteAsync(ApiOptions options, string request)
    {
        lock (this)
        {
            if (loading)
            {
                return 2;
            }
            loading = true;
        }
        try
        {
            if (!string.IsNullOrEmpty(request))
            {
                Cache = Cache.Deserialize(request, clientFactory);
                return 1;
            }
            var cache = new Cache(clientFactory);
            if (!await cache.Init(options))
            {
                return -1;
            }
            Cache = cache;
            return 1;
        }
        finally
        {
            loading = false;
        }
    }

    public string GetEndpoint()
    {
        return ApiClient.baseUrl;
    }

    public bool IsConnected()
    {
        return loading;
    }

    public bool IsReady()
    {
        return Cache.IsInited();
    }
}
