/*
 * Holds one message entry with its text, sender, times and display flags; the constructor clears
 * ID and every flag and sets UID to null, while Username, Message, Time and ImageUrl stay null and
 * TimeUTC keeps default(DateTime).
 */
using System;
using RalmeMex;

namespace mp.Core.ViewModels
{
    public class CommentModel
    {
        public CommentModel()
        {
            ID = 0;
            IsMyMessage = false;
            Pending = false;
            Error = false;
            UID = null;
            IsRead = false;
            IsLastReadMsg = false;
        }

        public long ID { set; get; }
        public string Username { set; get; }
        public string Message { set; get; }
        public string Time { set; get; }
        public string ImageUrl { set; get; }
        public bool IsMyMessage { set; get; }
        public bool Pending { set; get; }
        public bool Error { set; get; }
        public Guid? UID { set; get; }
        public DateTime TimeUTC { set; get; }
        public bool IsRead { set; get; }
        public bool IsLastReadMsg { set; get; }
    }
}
