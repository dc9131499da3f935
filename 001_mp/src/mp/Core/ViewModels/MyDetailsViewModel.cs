/*
 * Wraps one UserDetailsResponse in a plain property that stays null until set.
 */
using RalmeMex;

namespace mp.Core.ViewModels
{
	public class MyDetailsViewModel
	{
		//----

		UserDetailsResponse userDetails;
		public UserDetailsResponse UserDetails
		{ get { return userDetails; } set { userDetails = value; } }

		//----
	}
}
