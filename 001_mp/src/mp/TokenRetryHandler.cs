using AndroidX.Fragment.App;
using mp.Libs;

namespace mp
{
	/// <summary>
	/// What a screen does when its request needs a signed-in user and there is none.
	/// </summary>
	public static class TokenRetryHandler
	{
		/// <summary>
		/// Tells the user to log in first.
		/// </summary>
		public static void HandleLoginRequired(Fragment fragment)
		{
			Helpers.ShowDialog(fragment.Activity, null, fragment.GetString(Resource.String.login_required), DialogType.OK);
		}
	}
}
