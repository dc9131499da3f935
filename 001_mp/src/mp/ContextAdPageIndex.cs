namespace mp
{
	/// <summary>
	/// The screens whose ads are chosen for what the screen shows.
	/// </summary>
	public enum ContextAdPageIndex
	{
		Jobs
	}
}
