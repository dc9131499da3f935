using Android.Content;

namespace mp
{
	/// <summary>
	/// Intents that take the user back to the start of the app.
	/// </summary>
	public static class ResetNavigation
	{
		/// <summary>
		/// The home screen, brought back to the top with the screens above it closed.
		/// </summary>
		public static Intent NewIntent(Context context)
		{
			var intent = new Intent(context, typeof(MainActivity));
			intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
			return intent;
		}
	}
}
