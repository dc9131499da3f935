/*
 * Carries flags and counts that say which extra listing fields to show and whether edits to a
 * listing are, or will become, locked. The constructor starts every flag false and every count at
 * zero.
 */
namespace RalmeMex
{
    public class ListingExtraFieldInfo
    {
        public bool ShowCompany { get; set; }
        public bool ShowSharedUsers { get; set; }
        public bool EditsWillBeLocked { get; set; }
        public int EditsLockedAfterHrs { get; set; }
        public bool EditsAreLocked { get; set; }
        public int EditsTimeToLock { get; set; }
        public bool SharedUserCanEdit { get; set; }

        public ListingExtraFieldInfo()
        {
            ShowCompany = false;
            ShowSharedUsers = false;
            EditsWillBeLocked = false;
            EditsLockedAfterHrs = 0;
            EditsAreLocked = false;
            EditsTimeToLock = 0;
            SharedUserCanEdit = false;
        }
    }
}
