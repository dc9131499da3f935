/*
 * Reports whether a thread deletion succeeded, an error text and an unread message count.
 */
namespace RalmeMex
{
	public class DeleteThreadResult
	{
		public DeleteThreadResult ()
		{
			Success = false;
			// Error starts as an empty string rather than null, so its length can be read without
			// a null check.
			Error = "";
			TotalUnreadMsgs = 0;
		}

		private bool _Success;
		private string _Error;
		private int _TotalUnreadMsgs;

		public bool Success {
			get { return _Success; }
			set { _Success = value; }
		}

		public string Error {
			get { return _Error; }
			set { _Error = value; }
		}

		public int TotalUnreadMsgs {
			get { return _TotalUnreadMsgs; }
			set { _TotalUnreadMsgs = value; }
		}
	}
}
