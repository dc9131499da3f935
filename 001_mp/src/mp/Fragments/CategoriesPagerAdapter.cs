using System.Collections.Generic;
using AndroidX.ViewPager2.Adapter;
using mp.Core.ViewModels;

using Fragment = AndroidX.Fragment.App.Fragment;

namespace mp.Fragments
{
	/// <summary>
	/// The categories chooser's tabs, as the chooser's child fragments: Recent, Popular, then
	/// Browse (every section and category). The chooser opens on Popular when there are no recent
	/// categories.
	/// </summary>
	public class CategoriesPagerAdapter : FragmentStateAdapter
	{
		readonly Dictionary<int, Fragment> m_Fragments = new Dictionary<int, Fragment>();

		public CategoriesPagerAdapter(Fragment fragment) : base(fragment)
		{
		}

		public override int ItemCount => 3;

		public override Fragment CreateFragment(int position)
		{
			Fragment fragment;
			switch (position)
			{
				case 0:
					fragment = CategoriesGenericFragment.NewInstance<CategoriesRecentFragment>(CategoriesViewMode.Recent);
					break;
				case 1:
					fragment = CategoriesGenericFragment.NewInstance<CategoriesPopularFragment>(CategoriesViewMode.Popular);
					break;
				default:
					fragment = CategoriesBrowseFragment.NewInstance();
					break;
			}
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
