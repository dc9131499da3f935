/*
 * Reports what an access-token lookup found: its validity, whether it is linked, match data and
 * the matched users.
 */
namespace RalmeMex
{
	public class QueryAccessTokenResult
	{
		public bool IsValid;
		public bool IsLinked;
		public int MatchingUsers;
		public string ThirdPartyID;
		public string Email;
		public string Name;
		public long[] UserIDs;
		public string[] Usernames;

		/// <summary>
		/// Starts invalid, unlinked and with no matches. Arrays and strings are empty rather than
		/// null, so callers can iterate them directly. MatchingUsers is not tied to UserIDs.Length.
		/// </summary>
		public QueryAccessTokenResult()
		{
			this.IsValid = false;
			this.IsLinked = false;
			this.MatchingUsers = 0;
			this.UserIDs = new long[0];
			this.Usernames = new string[0];
			this.ThirdPartyID = "";
			this.Email = "";
			this.Name = "";
		}
	}
}
