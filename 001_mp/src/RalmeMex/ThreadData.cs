using System.Collections.Generic;

namespace RalmeMex
{
    /// <summary>
    /// the details of a message thread between users
    /// </summary>
    public class ThreadData
    {

        #region Properties

        /// <summary>
        /// the list of messages in this thread
        /// </summary>
        public List<CommentData> Comments
        {
            get;
            set;
        }

        /// <summary>
        /// the listing being discussed
        /// </summary>
        public ItemMiniData Item
        {
            get;
            set;
        }

        /// <summary>
        /// total messages not yet read by the requesting user
        /// </summary>
        public int TotalUnreadMsgs
        {
            get;
            set;
        }

        /// <summary>
        /// the ID of the user starting the conversation (asking a question)
        /// </summary>
        public long AskingUserID
        {
            get;
            set;
        }

        /// <summary>
        /// the ID of the owner where the user started the conversation (asking a question)
        /// </summary>
        public long AskingOwnerID
        {
            get;
            set;
        }

        /// <summary>
        /// the ID of the user replying to the question
        /// </summary>
        public long RespondingUserID
        {
            get;
            set;
        }

        /// <summary>
        /// the ID of the owner of the listing replying to the question
        /// </summary>
        public long RespondingOwnerID
        {
            get;
            set;
        }

        /// <summary>
        /// name of the user asking the question
        /// </summary>
        public string AskingUser
        {
            get;
            set;
        }

        /// <summary>
        /// name of owner of the lsiting answering
        /// </summary>
        public string RespondingUser
        {
            get;
            set;
        }

        #endregion

        /// <summary>
        /// Collections and strings start empty rather than null, and the IDs start at 0, meaning no
        /// user is assigned yet.
        /// </summary>
        public ThreadData()
        {
            // Comments is never null after construction, so callers can add to it directly.
            Comments = new List<CommentData>();
            Item = new ItemMiniData();
            TotalUnreadMsgs = 0;
            AskingUserID = 0;
            AskingOwnerID = 0;
            RespondingUserID = 0;
            RespondingOwnerID = 0;
            AskingUser = "";
            RespondingUser = "";
        }

    }
}
