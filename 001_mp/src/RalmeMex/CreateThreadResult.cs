/*
 * Returns a long thread ID and a CommentData; MessageInfo stays null and ThreadID 0 until
 * assigned.
 */
namespace RalmeMex
{
	public class CreateThreadResult
	{
		public CreateThreadResult ()
		{
		}

		long _ThreadID;
		CommentData _MessageInfo;

		public long ThreadID {
			get { return _ThreadID; }
			set { _ThreadID = value; }
		}
		public CommentData MessageInfo {
			get { return _MessageInfo; }
			set { _MessageInfo = value; }
		}

	}
}
