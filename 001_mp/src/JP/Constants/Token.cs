namespace JP.Constants
{
	/// <summary>
	/// Placeholders that title formats carry for string.Format to fill.
	/// </summary>
	public static class Token
	{
		/// <summary>
		/// Appended to a title format; string.Format puts the count in its place, so
		/// "Selected" + this with 3 gives "Selected (3)".
		/// </summary>
		public const string POST_TIPE_PLACEHOLDER_PATTERN = " ({0})";
	}
}
