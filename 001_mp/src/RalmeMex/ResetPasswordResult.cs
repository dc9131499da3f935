/*
 * Outcome holder with a success flag and an error text.
 */
namespace RalmeMex {

    public class ResetPasswordResult {

        private bool success;
        private string error;

        public bool Success {
            get { return success; }
            set { success = value; }
        }

        public string Error {
            get { return error; }
            set { error = value; }
        }

        /// <summary>
        /// Starts as a failure with an empty error string, so Error is not null on a fresh
        /// instance.
        /// </summary>
        public ResetPasswordResult() {
            Success = false;
            Error = "";
        }
    }
}
