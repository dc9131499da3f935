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
		/// The national site that the agencies-only dialog sends other sellers to.
		/// </summary>
		public static string NATIONAL_GO_URL => Android.App.Application.Context.GetString(Resource.String.national_go_url);
	}
}
