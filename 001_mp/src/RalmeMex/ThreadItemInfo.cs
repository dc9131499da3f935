using System;

namespace RalmeMex
{
    /// <summary>
    /// a data class holding the details of an item
    /// </summary>
    public class ThreadItemInfo
    {

        #region Properties

        /// <summary>
        /// the index of the thread, regardless of the paging. Should range from 1 to N, N being the total number of threads (not paged)
        /// </summary>
        public int Index
        {
            get;
            set;
        }

        /// <summary>
        /// the title of this discussion
        /// </summary>
        public string Title
        {
            get;
            set;
        }

        /// <summary>
        /// discussion message as text. Could be the last message, depending on the request, or other data (e.g new/pending message placeholders)
        /// </summary>
        public string Message
        {
            get;
            set;
        }

        /// <summary>
        /// the time of the last message sent, or the time/date of the thread if there are no messages yet 
        /// </summary>
        public string Time
        {
            get;
            set;
        }

        /// <summary>
        /// the image linked to the listing in question, or empty if none
        /// </summary>
        public string ImageUrl
        {
            get;
            set;
        }

        /// <summary>
        /// true if the request has read the last message(s), false if there are unread messages or no messages in the thread yet
        /// </summary>
        public bool IsRead
        {
            get;
            set;
        }

        /// <summary>
        /// name of the other user in this discussion, e.g if your ID is asker, then the other user is responder
        /// </summary>
        public string OtherUser
        {
            get;
            set;
        }

        /// <summary>
        /// ID of the item being discussed
        /// </summary>
        public long ItemID
        {
            get;
            set;
        }

        /// <summary>
        /// ID of the discussion thread
        /// </summary>
        public long ID
        {
            get;
            set;
        }

        /// <summary>
        /// the unique ID of the last message. Can be used to gather messages sent after this one
        /// </summary>
        public long LastMsgID
        {
            get;
            set;
        }

        /// <summary>
        /// the total number of unread messages by the user asking the question (particular or company user)
        /// </summary>
        public int AskerMsgsUnread
        {
            get;
            set;
        }

        /// <summary>
        /// the total number of unread messages by the user replying to questions (owner/listing owner)
        /// </summary>
        public int ResponderMsgsUnread
        {
            get;
            set;
        }

        /// <summary>
        /// the user ID of the user asking the question
        /// </summary>
        public long AskerID
        {
            get;
            set;
        }

        /// <summary>
        /// the user ID of the owner/agent answering the question
        /// </summary>
        public long ResponderID
        {
            get;
            set;
        }

        /// <summary>
        /// ID of the user making the request for the thread list
        /// </summary>
        public long YourID
        {
            get;
            set;
        }

        /// <summary>
        /// True if the last message in this thread if from the asking user, false if from the responding user
        /// </summary>
        public bool LastMsgFromAsker
        {
            get;
            set;
        }

        /// <summary>
        /// True if this thread info holds a pending or new message reply, false if not and the thread holds messages already
        /// </summary>
        public bool IsPending
        {
            get;
            set;
        }

        /// <summary>
        /// for enw and pending new replies, this should hold the message UID used to insert the message client-side
        /// </summary>
        public System.Guid PendingMsgUID
        {
            get;
            set;
        }

        #endregion

        /// <summary>
        /// Every string starts empty and every ID starts at 0, so a blank entry is safe to bind to
        /// a view.
        /// </summary>
        public ThreadItemInfo()
        {
            // An Index of 0 lies outside the documented 1..N range, so it marks an entry that has
            // not been numbered yet.
            Index = 0;
            Title = "";
            Message = "";
            Time = "";
            ImageUrl = "";
            IsRead = false;
            OtherUser = "";
            ItemID = 0;
            ID = 0;
            LastMsgID = 0;
            AskerMsgsUnread = 0;
            ResponderMsgsUnread = 0;
            AskerID = 0;
            ResponderID = 0;
            YourID = 0;
            LastMsgFromAsker = false;
            IsPending = false;
            // An empty Guid means there is no pending message; it is expected to be set only when
            // IsPending is true.
            PendingMsgUID = Guid.Empty;
        }

    }
}
