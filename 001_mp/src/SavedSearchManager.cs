using Newtonsoft.Json;
using RalmeMex;
using mp.Core.Models;

/// <summary>
/// The user's saved searches as the results screen sees them: the one that searches given
/// filters, and telling a saved search the newest result it has seen.
/// </summary>
static class SavedSearchManager
{
    /// <summary>
    /// The stored search with the same filters, compared as PageFilters writes them; null when
    /// none matches.
    /// </summary>
    public static SavedSearch Find ( PageFilters filters )
    {
        string key = JsonConvert.SerializeObject (filters.ToSavedSearch ());
        return LocalCache.LoadSavedSearches ().SavedSearches.Find (s => JsonConvert.SerializeObject (new PageFilters (s).ToSavedSearch ()) == key);
    }

    /// <summary>
    /// Stores the search and sends its last result id to the server; a null search changes
    /// nothing.
    /// </summary>
    public static async void Update ( SavedSearch search )
    {
        if ( search == null )
            return;

        LocalCache.SaveSavedSearch (search);
        await ServiceLocator.Store.FetchByTitle ("", 0).UpdateSavedSearch (search.ID, search.LastResultID);
    }
}
