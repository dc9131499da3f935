using mp.Fragments;

/// <summary>
/// Applies the app's stored configuration to a screen.
/// </summary>
static class ConfigApplier
{
    /// <summary>
    /// The home sections show as many items as the configuration allows.
    /// </summary>
    public static void Apply(HomeFragment home)
    {
        home.ShowSections(LocalCache.GetConfig());
    }
}
