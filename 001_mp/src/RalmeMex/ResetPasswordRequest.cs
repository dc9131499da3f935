/*
 * Pairs a token string with a new password string; both start null because there is no
 * constructor, and no checks run on assignment.
 */
namespace RalmeMex {

    public class ResetPasswordRequest {

        private string token;
        private string password;

        public string Token {
            get { return token; }
            set { token = value; }
        }

        public string Password {
            get { return password; }
            set { password = value; }
        }
    }
}
