namespace RalmeMex
{
    /// <summary>
    /// result of a request to submit a message
    /// </summary>
    public class SubmitMessageResult
    {

        #region Properties

        /// <summary>
        /// return the comment data for the bew message
        /// </summary>
        public CommentData MessageInfo
        {
            // Holds the stored data for the new message, so it can be shown without reloading the
            // thread.
            get;
            set;
        }

        #endregion

    }
}
