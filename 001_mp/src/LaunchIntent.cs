using Android.Content;

/// <summary>
/// What a search launch intent carries: the query and the section and category it searches in.
/// </summary>
static class LaunchIntent
{
    public const string ExtraQuery = "query";
    public const string ExtraSection = "section";
    public const string ExtraCategory = "category";

    public static string GetQuery ( Intent intent )
    {
        return intent.GetStringExtra (ExtraQuery);
    }

    /// <summary>
    /// -1 when the intent names no section.
    /// </summary>
    public static long GetSection ( Intent intent )
    {
        return intent.GetLongExtra (ExtraSection, -1);
    }

    /// <summary>
    /// -1 when the intent names no category.
    /// </summary>
    public static long GetCategory ( Intent intent )
    {
        return intent.GetLongExtra (ExtraCategory, -1);
    }
}
