namespace mp
{
	/// <summary>
	/// Tags under which screens are added to their activity's fragment manager, so that their panes
	/// can find them.
	/// </summary>
	public static class FragmentTags
	{
		public const string ValidateMobileFragmentTag = "ValidateMobileFragment";
	}
}
