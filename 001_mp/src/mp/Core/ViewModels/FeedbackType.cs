/*
 * Feedback kinds numbered from 1, matching EFeedbackType; default 0 names none.
 */
namespace mp.Core.ViewModels
{
    public enum FeedbackType
    {
        ContactUs = 1,
        ReportListing = 2
    }
}
