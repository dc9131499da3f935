using mp.Core.Models;

/// <summary>
/// Names the results page that filters show, for the screen analytics.
/// </summary>
static class PagesManager
{
    /// <summary>
    /// "listings/section/category" for a section or category page, or "" for a search across
    /// all sections.
    /// </summary>
    public static string GetIdentifier ( PageFilters filters )
    {
        if ( filters.SectionId <= 0 && filters.CategoryId <= 0 )
            return "";

        return $"listings/{filters.SectionId}/{filters.CategoryId}";
    }
}
