/*
 * Converts server user records into one row shape for user-picking lists, with a secondary Comment
 * line. Each static factory copies the id, username and picture. They differ only in what they put
 * in DisplayName and Comment: the company, the joined telephone numbers, or a registration date
 * label.
 */
using System.Linq;

namespace mp.Libs
{
    public class SelectUserInfo
    {
        public long UserId;
        public string DisplayName;
        public string Username;
        public string Comment;
        public string PictureUrl;

        //
        // factory methods
        //

        public static SelectUserInfo UserAndCompany(RalmeMex.UserPublicProfile x, string displayName)
        {
            // A null or empty displayName falls back to the username, so passing "" shows the
            // username.
            SelectUserInfo info = new SelectUserInfo
            {
                UserId = x.UserId,
                DisplayName = (string.IsNullOrEmpty(displayName)) ? x.Username : displayName,
                Username = x.Username,
                Comment = x.Company,
                PictureUrl = x.PictureUrl
            };
            return (info);
        }

        public static SelectUserInfo UserAndTelephone(RalmeMex.ContactDetails x, string displayName)
        {
            // Telephones are joined with single spaces, so "555-1000" and "555-2000" become
            // "555-1000 555-2000". An empty list gives an empty comment.
            SelectUserInfo info = new SelectUserInfo
            {
                UserId = x.User.UserId,
                DisplayName = (string.IsNullOrEmpty(displayName)) ? x.User.Username : displayName,
                Username = x.User.Username,
                Comment = string.Join(" ", x.Telephones),
                PictureUrl = x.User.PictureUrl
            };
            return (info);
        }

        public static SelectUserInfo UserAndRegdate(RalmeMex.UserPublicProfile x)
        {
            // Without a registration date the comment is empty. In the format string, each slash
            // is replaced by the current culture's date separator.
            SelectUserInfo info = new SelectUserInfo
            {
                UserId = x.UserId,
                DisplayName = x.Username,
                Username = x.Username,
                Comment = (x.RegistrationDate.HasValue) ? "Joined: " + x.RegistrationDate.Value.ToString("M/d/yyyy") : "",
                PictureUrl = x.PictureUrl
            };
            return (info);
        }
    }
}
