namespace JP.Constants
{
	/// <summary>
	/// Names the app shows for itself.
	/// </summary>
	public static class Keys
	{
		/// <summary>
		/// The app's name, the title a screen shows when it has no title of its own.
		/// </summary>
		public static string ApplicationTitle => Android.App.Application.Context.GetString(mp.Resource.String.app_name);
	}
}
