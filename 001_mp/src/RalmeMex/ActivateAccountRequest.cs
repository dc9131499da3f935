/*
 * Holds the username, password and token used to activate an account.
 */
namespace RalmeMex
{
    public class ActivateAccountRequest
    {
        string _username, _password, _token;

        public string Username { get => _username; set => _username = value; }
        public string Password { get => _password; set => _password = value; }
        public string Token { get => _token; set => _token = value; }

        /// <summary>
        /// All three start as empty strings, so reading them before assignment never gives null.
        /// </summary>
        public ActivateAccountRequest()
        {
            Username = "";
            Password = "";
            Token = "";
        }
    }
}
