/*
 * Holds a user's unread message count and last-change time as a string, defaulting to zero and
 * empty.
 */
namespace RalmeMex
{
    public class UserMessagingInfo
    {
        public int Unread { get; set; }
        public string LastChangedUTC { get; set; }

        public UserMessagingInfo()
        {
            Unread = 0;
            LastChangedUTC = "";
        }
    }
}
