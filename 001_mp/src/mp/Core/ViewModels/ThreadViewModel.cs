/*
 * Holds one conversation thread about an item: its IDs, the other party, its comments, an optional
 * item summary and a Ready flag. Comments whose ID equals Constants.PENDING count as pending, and
 * the three query methods use that marker to tell whether the thread has messages, has a pending
 * one, or may be deleted.
 */
using System.Collections.Generic;
using RalmeMex;

namespace mp.Core.ViewModels
{
    public class ThreadViewModel
    {
        private long threadid;
        private long itemid;
        private long recipientid;
        private string recipientuser;
        private List<CommentModel> comments;
        private ItemMiniData itemmini;
        private bool ready;


        public long ThreadID
        {
            get { return threadid; }
            set { threadid = value; }
        }

        public long ItemID
        {
            get { return itemid; }
            set { itemid = value; }
        }

        public long RecipientID
        {
            get { return recipientid; }
            set { recipientid = value; }
        }

        public string RecipientUser
		{
            get { return recipientuser; }
            set { recipientuser = value; }
        }

        public List<CommentModel> Comments
        {
            get { return comments; }
            set { comments = value; }
        }

        public ItemMiniData MiniItem
        {
            get { return itemmini; }
            set { itemmini = value; }
        }

        public bool Ready
        {
            get { return ready; }
            set { ready = value; }
        }


        public ThreadViewModel()
        {
            ThreadID = 0;
            ItemID = 0;
            RecipientID = 0;
            RecipientUser = "";
            // Comments starts as an empty list so the query methods never see null; assigning null
            // through the setter makes them throw.
            Comments = new List<CommentModel>();
            MiniItem = null;
            Ready = false;
        }

		public bool HasPending()
		{
			return (Comments.FindIndex(d => d.ID == Constants.PENDING) >= 0);
		}

		public bool HasMessages()
		{
			return Comments.Count > 0;
		}

		/// <summary>
		/// Deleting needs at least one non-pending comment and no pending ones: IDs {5, 7} allow
		/// it, while {5, PENDING} or an empty list do not.
		/// </summary>
		public bool CanDelete()
		{
			return ((Comments.FindIndex(d => d.ID != Constants.PENDING) >= 0) && (!HasPending()));
		}
    }
}
