/*
 * Holds a compact summary of a user: identity fields, profile image, company, unread message
 * count, and flags for the account link, shares and impersonation, with the owner's username
 * alongside.
 */
namespace RalmeMex
{
    public class UserDetailsBasic
    {
        public string Username { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string AccountType { get; set; }
        public string ProfileImage { get; set; }
        public bool ShowAccountLink { get; set; }
        public int UnreadMsgs { get; set; }
        public bool HasShares { get; set; }
        public bool IsImpersonating { get; set; }
        public string OwnerUser { get; set; }
        public string Company { get; set; }
    }
}
