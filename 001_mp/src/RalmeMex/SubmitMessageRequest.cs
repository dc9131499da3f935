using System;

namespace RalmeMex
{
    /// <summary>
    /// a request to submit a comment or a message
    /// </summary>
    public class SubmitMessageRequest
    {

        #region Properties

        /// <summary>
        /// the message text
        /// </summary>
        public string Message
        {
            get;
            set;
        }

        /// <summary>
        /// the unique id of the message
        /// </summary>
        public System.Guid UID
        {
            // The caller supplies this UID, so the same message can be matched to a pending
            // placeholder on the client.
            get;
            set;
        }

        #endregion

    }
}
