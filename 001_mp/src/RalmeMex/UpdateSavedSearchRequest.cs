namespace RalmeMex
{
    /// <summary>
    /// a request to update an existing saved search
    /// </summary>
    public class UpdateSavedSearchRequest
    {

        #region Properties

        /// <summary>
        /// the most recent listing seen by the user during search refinements
        /// </summary>
        public long LastResultID
        {
            // The server can use this ID to treat listings up to it as already seen.
            get;
            set;
        }

        #endregion
    }
}
