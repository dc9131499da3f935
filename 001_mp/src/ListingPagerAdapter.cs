/*
 * Feeds the watch-list pager its tabs. The page count and titles come from the shared watch list,
 * and the owning WatchedListingsFragment supplies each page fragment. Fragments the pager
 * instantiates are remembered by position until they are destroyed, so GetItem and outside callers
 * reuse a live page instead of building another.
 */
using System.Collections.Generic;
using AndroidX.Fragment.App;
using Java.Lang;
using mp;
using mp.Fragments;

internal partial class ListingPagerAdapter : FragmentPagerAdapter
{
	private Dictionary<int, Fragment> _dictViewFragments = new Dictionary<int, Fragment>();

	public override int Count => GlobalCache.WatchList.PageIds.Count;

	public override ICharSequence GetPageTitleFormatted(int position)
	{
		return new String(GlobalCache.WatchList.PageTitles[position]);
	}

	public override Java.Lang.Object InstantiateItem(Android.Views.ViewGroup container, int position)
	{
		Java.Lang.Object obj = base.InstantiateItem(container, position);
		// Add throws if the position is already recorded, so a position must be destroyed before
		// it can be instantiated again.
		_dictViewFragments.Add(position, obj as Fragment);

		return obj;
	}

	public override void DestroyItem(Android.Views.ViewGroup container, int position, Java.Lang.Object @object)
	{
		_dictViewFragments.Remove(position);
		base.DestroyItem(container, position, @object);
	}

	/// <summary>
	/// Returns null for any position that was never instantiated or has been destroyed.
	/// </summary>
	public Fragment FindCachedFragment(int position)
	{
		if (_dictViewFragments.ContainsKey(position))
			return _dictViewFragments[position];

		return null;
	}

	public override Fragment GetItem(int position)
	{
		Fragment frag = FindCachedFragment(position);

		// If not in the list, create it.

		if (frag == null)
		{
			long pageId = GlobalCache.WatchList.PageIds[position];

			frag = _watchedListings.GetPageFragment(pageId);
		}

		return frag;
	}

	/// <summary>
	/// The watched-listings screen whose pages this adapter shows; it makes each page.
	/// </summary>
	private WatchedListingsFragment _watchedListings;

	public ListingPagerAdapter(FragmentManager fm, WatchedListingsFragment watchedListings) : base(fm)
	{
		_watchedListings = watchedListings;
	}
}
