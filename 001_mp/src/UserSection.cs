/// <summary>
/// The levels the categories browser moves between: the top, which lists the sections, and each
/// section.
/// </summary>
static class UserSection
{
    /// <summary>
    /// The level above every section.
    /// </summary>
    public static class TopSection
    {
        public const long SectionID = 0;
    }
}
