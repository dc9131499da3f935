using mp.Core.ViewModels;

namespace mp.Fragments
{
    /// <summary>
    /// Where the work on a listing being created or updated stands, read from its model.
    /// </summary>
    public static class Spatula
    {
        /// <summary>
        /// The work is over: the result came back, a success or a failure.
        /// </summary>
        public static bool IsListingCreated(AddListingViewModel m)
        {
            return m != null && m.WorkDone;
        }

        /// <summary>
        /// The work was started, so it is continued rather than started again.
        /// </summary>
        public static bool CanWorkOnListing(AddListingViewModel m)
        {
            return m != null && m.WorkStarted;
        }

        public static bool DoesListingHaveServerError(AddListingViewModel m)
        {
            return m != null && m.WorkDone && !m.Success;
        }

        /// <summary>
        /// The error the server gave with the result; null when there is none.
        /// </summary>
        public static string GetLastError(AddListingViewModel m)
        {
            return m?.Result?.Error;
        }

        public static string DescribeError(string error)
        {
            return error ?? "";
        }
    }
}
