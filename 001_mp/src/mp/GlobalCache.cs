using mp.Core.ViewModels;

namespace mp
{
	/// <summary>
	/// State kept for the whole run, across the screens that are rebuilt from it.
	/// </summary>
	public static class GlobalCache
	{
		/// <summary>
		/// The watched-listings tabs: their page ids and titles, the current page and whether the
		/// rows show their selection boxes.
		/// </summary>
		public static WatchedListingsViewModel WatchList = new WatchedListingsViewModel();
	}
}
