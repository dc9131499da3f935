using Android.Content;
using mp.Libs;

namespace mp
{
	/// <summary>
	/// The access token that a screen's requests carry.
	/// </summary>
	public static class AuthorizationProvider
	{
		/// <summary>
		/// The signed-in user's access token: the auth token of their account on the device. Empty when
		/// no user is signed in or their account holds no token, so the client uses the shared app token.
		/// </summary>
		public static string Get(Context context)
		{
			var user = AccountHelper.GetUser(context, LocalCache.GetUsername());
			return user?.AuthToken ?? "";
		}
	}
}
