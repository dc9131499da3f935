/*
 * CreateListing and SendMessage share EValidationReason's numbers; Unknown adds -1.
 */
namespace mp.Activities
{
    public enum ValidationReason
    {
        Unknown = -1,
        CreateListing = 0,
        SendMessage = 1
    }
}
