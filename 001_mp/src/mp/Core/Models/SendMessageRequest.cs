/*
 * Plain data carrier for one message about an item: item, thread, sender and recipient ids and
 * user names, the text, the submit time, a Guid, and the item's display name and photo URL.
 */
using System;

namespace mp.Core.Models {
	public class SendMessageRequest {
		public long ItemID { get; set; }

		public long ThreadID { get; set; }

		public long RecipientID { get; set; }

		public string Message { get; set; }

		public long SenderID { get; set; }

		public long SenderOwner { get; set; }

		public string SenderUser { get; set; }

		public DateTime Submitted { get; set; }

		public Guid UID { get; set; }

		public string ItemName { get; set; }

		public string RecipientUser { get; set; }

		public string ItemPhotoUrl { get; set; }
	}
}
