/*
 * Holds a user's relation to a listing: watch state, message counts, and threads started.
 */
namespace RalmeMex
{
    public class ListingUserInfo
    {
        public bool IsWatching { get; set; }
        public int ReceivedMsgs { get; set; }
        public int UnreadMsgs { get; set; }
        public UserThread[] StartedThreads { get; set; }

        public ListingUserInfo()
        {
            // Starts as an empty array so callers can iterate without a null check.
            StartedThreads = new UserThread[0];
        }
    }
}
