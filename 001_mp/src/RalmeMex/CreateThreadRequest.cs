/*
 * Carries a message to a recipient about an item, plus a Guid; nothing is initialised, so Message
 * starts null, both IDs 0 and UID Guid.Empty until set.
 */
using System;

namespace RalmeMex
{
	public class CreateThreadRequest
	{
		public CreateThreadRequest ()
		{
		}

		private long _RecipientID;
		private long _ItemID;
		private string _Message;
		private Guid _UID;

		public long RecipientID {
			get { return _RecipientID;}
			set { _RecipientID = value; }
		}
		public long ItemID {
			get { return _ItemID;}
			set { _ItemID = value; }
		}
		public string Message {
			get { return _Message;}
			set { _Message = value; }
		}
		public Guid UID {
			get { return _UID;}
			set { _UID = value; }
		}

	}
}
