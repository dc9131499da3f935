using System.Collections.Generic;
using AndroidX.ViewPager2.Adapter;

using Fragment = AndroidX.Fragment.App.Fragment;

namespace mp.Fragments
{
	/// <summary>
	/// The categories chooser's tabs, as the chooser's child fragments. Browse (every section and
	/// category) is the tab so far; Recent and Popular (CategoriesRecentFragment,
	/// CategoriesPopularFragment) come before it once CategoriesGenericFragment is in the build.
	/// </summary>
	public class CategoriesPagerAdapter : FragmentStateAdapter
	{
		readonly Dictionary<int, Fragment> m_Fragments = new Dictionary<int, Fragment>();

		public CategoriesPagerAdapter(Fragment fragment) : base(fragment)
		{
		}

		public override int ItemCount => 1;

		public override Fragment CreateFragment(int position)
		{
			var fragment = CategoriesBrowseFragment.NewInstance();
			m_Fragments[position] = fragment;
			return fragment;
		}

		/// <summary>
		/// The tab's fragment once the pager has made it, else null.
		/// </summary>
		public Fragment GetFragment(int position)
		{
			return m_Fragments.TryGetValue(position, out var fragment) ? fragment : null;
		}
	}
}
