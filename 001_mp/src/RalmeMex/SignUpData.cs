namespace RalmeMex
{
    /// <summary>
    /// a data class that holds the FTUL request for sign-up
    /// </summary>
    public class SignUpData
    {

        #region Properties

        /// <summary>
        /// the user full name
        /// </summary>
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// teh user email
        /// </summary>
        public string Email
        {
            get;
            set;
        }

        /// <summary>
        /// the user telephone
        /// </summary>
        public string Telephone
        {
            get;
            set;
        }

        /// <summary>
        /// the username
        /// </summary>
        public string Username
        {
            get;
            set;
        }

        /// <summary>
        /// the password
        /// </summary>
        public string Password
        {
            get;
            set;
        }

        /// <summary>
        /// the company name, or empty if the user is not an agent
        /// </summary>
        public string Company
        {
            get;
            set;
        }

        /// <summary>
        /// True if the user selected he's an agent at the FTUL page, false otherwise
        /// </summary>
        public bool IsBusiness
        {
            get;
            set;
        }

        /// <summary>
        /// The next step of the FTUL
        /// </summary>
        public int Step
        {
            get;
            set;
        }

        #endregion

        /// <summary>
        /// New requests start at step 1 and as a non-agent; the Company comment expects it to stay
        /// empty in that case. Callers advance Step themselves, since nothing here changes it after
        /// construction.
        /// </summary>
        public SignUpData()
        {
            IsBusiness = false;
            Step = 1;
        }

    }
}
