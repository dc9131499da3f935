/*
 * Bundles feedback from a user: name, email, username, subject, comments, device details, a
 * feedback type and a related item ID. Nothing is initialised, so every string starts null, ItemID
 * 0 and FeedbackType at the zero value of EFeedbackType, and code reading a partly filled request
 * must allow for that.
 */
namespace RalmeMex
{
	public class FeedbackRequest
	{
		public FeedbackRequest ()
		{
		}

		string _Email;
		string _Name;
		string _Username;
		string _Comments;
		string _Subject;
		string _DeviceInfo;
		EFeedbackType _FeedbackType;
		long _ItemID;

		public string Email {
			get { return _Email; }
			set { _Email = value; }
		}
		public string Name {
			get { return _Name; }
			set { _Name = value; }
		}
		public string Username {
			get { return _Username; }
			set { _Username = value; }
		}
		public string Comments {
			get { return _Comments; }
			set { _Comments = value; }
		}
		public string Subject {
			get { return _Subject; }
			set { _Subject = value; }
		}
		public string DeviceInfo {
			get { return _DeviceInfo; }
			set { _DeviceInfo = value; }
		}
		public EFeedbackType FeedbackType {
			get { return _FeedbackType; }
			set { _FeedbackType = value; }
		}
		public long ItemID {
			get { return _ItemID; }
			set { _ItemID = value; }
		}
	}
}
