namespace mp 
{
	/// <summary>
	/// App globals.
	/// </summary>
	public class Constants 
	{
		/// <summary>
		/// ┗ ┏ ┛ ┓ ✓ ✚ ● ■ ▲ ▼ ◀ ▶ ✱ ❯ ❮
		/// </summary>
		public const string SquareBulletCharacter = "■";
		public const string RoundBulletCharacter = "●";
		/// <summary>
		/// Prefix for each line of an error list, a square bullet followed by a space.
		/// </summary>
		public const string ErrorListPrefix = SquareBulletCharacter + " ";
        public const int GlideTimeoutMs = 5000;
		/// <summary>
		/// Sent when the watch list changes and received by the watched-listings pages: one action.
		/// </summary>
		public const string BROADCAST_WATCH = BroadcastIntents.WatchedListingsChangedAction;
		/// <summary>
		/// Sent with the add-listing model when its photos change.
		/// </summary>
		public const string RESPOND_FILTER = BroadcastIntents.ItemPhotosChangedAction;
		public const string MSG_NO_WATCHED = "You are not watching any listings.";
		public const string MSG_NO_WATCHED_VIEW = "No watched listings to show here.";
		/// <summary>
		/// A thread party that is not known, as a new ThreadItemInfo starts.
		/// </summary>
		public const long NOID = 0;
		/// <summary>
		/// The id of a message the server has not confirmed yet; server ids are positive.
		/// </summary>
		public const long PENDING = -1;
		/// <summary>
		/// The key under which the texts not yet confirmed by the server are kept.
		/// </summary>
		public const string PendingTexts = "pendingmessages";
		/// <summary>
		/// The national site that the agencies-only dialog sends other sellers to.
		/// </summary>
		public static string NATIONAL_GO_URL => Android.App.Application.Context.GetString(Resource.String.national_go_url);
		public const string UK_DATE_TIME_FORMAT = "dd/MM/yyyy HH:mm:ss";
	}
}
