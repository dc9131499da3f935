namespace mp
{
	/// <summary>
	/// What the seller's account allows on the listings screens.
	/// </summary>
	public static class LoadListingsHelper
	{
		/// <summary>
		/// A pro account is the signed-in user's premium account, as the stored user info says.
		/// </summary>
		public static bool IsProAccount()
		{
			return LocalCache.GetUserInfo()?.IsPremium ?? false;
		}
	}
}
