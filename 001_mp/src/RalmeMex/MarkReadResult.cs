/*
 * Carries a success flag and a total unread message count. They start at false and zero.
 */
namespace RalmeMex
{
	public class MarkReadResult
	{
		private bool m_success;
		private int m_totalUnread;
		#region Properties.
		public bool Success
		{
			get { return m_success; }
			set { m_success = value; }
		}
		public int TotalUnreadMsgs
		{
			get { return m_totalUnread; }
			set { m_totalUnread = value; }
		}
		#endregion // Properties.

		public MarkReadResult()
		{
		}
	}
}
