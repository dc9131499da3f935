namespace RalmeMex
{
    /// <summary>
    /// A data class that holds the results from a FTUL request
    /// </summary>
    public class SignUpResult
    {

        /// <summary>
        /// the validation results of the user data submitted within the FTUL
        /// </summary>
        public ValidateResults ValidationResults;

        /// <summary>
        /// True if the FTUL was successful, false otherwise
        /// </summary>
        public bool Success;

        /// <summary>
        /// True if the user is approved, false if needs to something more
        /// </summary>
        public bool IsApproved;

        /// <summary>
        /// ValidationResults is never null after construction, so callers can read it without a
        /// check.
        /// </summary>
        public SignUpResult()
        {
            ValidationResults = new ValidateResults();
            Success = false;
            // IsApproved defaults to true while Success defaults to false, so a fresh result reads
            // as failed but not held for approval.
            IsApproved = true;
        }

    }
}
