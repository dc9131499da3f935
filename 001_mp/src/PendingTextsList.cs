using System.Collections.Generic;
using Newtonsoft.Json;
using RalmeMex;

/// <summary>
/// The texts written on this device that the server has not confirmed yet, kept as thread rows
/// in JSON in the app's key-value store.
/// </summary>
static class PendingTextsList
{
    /// <summary>
    /// The rows stored under key; an empty list when nothing is stored there.
    /// </summary>
    public static List<ThreadItemInfo> Get(string key)
    {
        var json = ServiceLocator.Cache.Get(key, "");
        return string.IsNullOrEmpty(json) ? new List<ThreadItemInfo>() : JsonConvert.DeserializeObject<List<ThreadItemInfo>>(json);
    }
}
