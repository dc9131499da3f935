/*
 * Holds a username with its auth and refresh tokens as plain get/set properties over private
 * fields.
 */
namespace mp.Libs
{
    public class UserAccountInfo
    {
        string username;
        string authtoken;
        string refreshtoken;

        public string Username { get => username; set => username = value; }
        public string AuthToken { get => authtoken; set => authtoken = value; }
        public string RefreshToken { get => refreshtoken; set => refreshtoken = value; }
    }
}
