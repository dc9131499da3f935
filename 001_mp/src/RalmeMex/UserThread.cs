/*
 * Links a user to a message thread, with the last-modified time kept as a string.
 */
namespace RalmeMex
{
    public class UserThread
    {
        public long UserID { get; set; }
        public long ThreadID { get; set; }
        public string LastModified { get; set; }
    }
}
