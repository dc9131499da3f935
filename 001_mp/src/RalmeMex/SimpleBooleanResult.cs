namespace RalmeMex
{
    /// <summary>
    /// simple data class that one can use to return a boolean and error
    /// </summary>
    public class SimpleBooleanResult
    {

        #region Properties

        public bool Success
        {
            get;
            set;
        }

        public string Error
        {
            get;
            set;
        }

        #endregion

        /// <summary>
        /// Error starts empty rather than null, so it can be shown or compared without a null
        /// check.
        /// </summary>
        public SimpleBooleanResult()
        {
            Success = false;
            Error = "";
        }
    }
}
