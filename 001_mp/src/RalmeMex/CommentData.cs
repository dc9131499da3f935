/*
 * One comment with sender details, read state and an optional UID, with TimeStamp kept as text.
 */
using System;

namespace RalmeMex
{
    public class CommentData
    {
        public long ID, UserID;
        public string Sender, Meta, Comment,AvatarUrl;
        public bool IsRead;
        public string TimeStamp;
        public bool IsMyMessage;
        public Guid? UID;
    }
}
