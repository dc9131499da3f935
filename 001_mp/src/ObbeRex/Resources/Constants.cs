namespace ObbeRex.Resources
{
    /// <summary>
    /// Build-wide switches of the app's screens.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// The categories chooser opens inside the main screen's frame (with the drawer), not as a
        /// full-screen page of its own, so Back first moves up a level in its browse tab.
        /// </summary>
        public const bool cCategoriesChooserFullScreen = false;

        /// <summary>
        /// Section types (Section.Type) whose categories filter lists lead back up to the sections.
        /// </summary>
        public const string cSectionTypeChangeOf = "ChangeOf";
        public const string cSectionTypeFeedback = "Feedback";
        public const string cSectionTypeSuggestion = "Suggestion";
    }
}
