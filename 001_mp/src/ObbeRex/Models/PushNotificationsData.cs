/*
 * Plain data classes for push-notification payloads: MessagePushData describes a newly arrived
 * message, and MessageReadPushData a read position in a thread. They hold no logic; whoever builds
 * or deserializes a payload sets the properties.
 */
using System;
using System.ComponentModel.DataAnnotations;
using ObbeRex;

namespace ObbeRex.Models
{
    /// <summary>
    /// Client data to be sent via push notification about a new message.
    /// </summary>
    public class MessagePushData
    {
        public string EventType { get; set; }

        public string Title { get; set; }

        public string Body { get; set; }

        public string ImageUrl { get; set; }

        public string ChannelId { get; set; }

        public bool IsBackground { get; set; }

        public string TimeStamp { get; set; }

        public string TargetUser { get; set; }

        /// <summary>
        /// Kept alongside the TargetUser string; nothing here keeps the two consistent.
        /// </summary>
        public long TargetUserID { get; set; }

        public long TargetOwnerID { get; set; }

        /// <summary>
        /// Nullable, so a payload can leave the object id out.
        /// </summary>
        public Guid? ObjectUID { get; set; }

        public long Message_ThreadID { get; set; }

        public long Message_ID { get; set; }

        public string Message_Text { get; set; }

        public string Message_Sender { get; set; }

        public bool Message_NotifyingSender { get; set; }

        public string Message_SenderIconUrl { get; set; }

        ///<summary>  
        /// The Number of Unread Messasges  for a particular Receivers  
        /// </summary>  
        public int Message_TotalUnreadMsgs { get; set; }

        public long ItemID { get; set; }
    }

    public class MessageReadPushData
    {
        public string EventType { get; set; }

        public long ThreadID { get; set; }

        /// <summary>
        /// Id of the last message read in the thread named by ThreadID.
        /// </summary>
        public long LastMsgReadID { get; set; }

        public long TargetUserID { get; set; }
    }
}
