namespace mp
{
	/// <summary>
	/// What the ads asked for next are about: the screen (a ContextAdPageIndex) and the one id it
	/// shows, or -1 for none.
	/// </summary>
	public static class RefreshContextAd
	{
		public static long PageIndex { get; private set; } = -1;

		public static long ParamId { get; private set; } = -1;

		public static void SetContext(long pageIndex, long paramId)
		{
			PageIndex = pageIndex;
			ParamId = paramId;
		}
	}
}
