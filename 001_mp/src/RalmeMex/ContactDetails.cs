/*
 * Groups a public user profile, telephone numbers and a full name; the constructor gives each
 * member a non-null empty value, so a new instance can be read without null checks until a setter
 * assigns null.
 */
namespace RalmeMex
{
	public class ContactDetails
	{
		public ContactDetails ()
		{
			_Telephones = new string[0];
			_FullName = "";
			_User = new UserPublicProfile ();
		}

		private UserPublicProfile _User;
		private string[] _Telephones;
		private string _FullName;

		public UserPublicProfile User
		{
			get { return _User; }
			set { _User = value; }
		}

		public string[] Telephones
		{
			get { return _Telephones; }
			set { _Telephones = value; }
		}

		public string FullName
		{
			get { return _FullName; }
			set { _FullName = value; }
		}

	}
}
