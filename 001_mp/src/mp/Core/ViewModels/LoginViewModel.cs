/*
 * Carries sign-in state as independent settable properties with no logic, so nothing validates or
 * links the values.
 */
namespace mp.Core.ViewModels
{
	public class LoginViewModel
	{
		#region Properties
		public string AuthTokenType { get; set; }
		public string AccountType { get; set; }
		public string ProviderFriendlyName { get; set; }
		public string oAuthGrantType { get; set; }
		public string ThirdPartyToken { get; set; }
		public string AuthToken { get; set; }
		public string ProfilePicUrl { get; set; }
		public bool IsShowingProfilePicDlg { get; set; }

		public bool UsernameChanged { get; set; }
		#endregion
	}
}
