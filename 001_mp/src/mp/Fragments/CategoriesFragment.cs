/*
 * Hosts category pages in a swipeable pager kept in step with a tab strip. It opens on the tab
 * stored in the local cache and stores each tab the user moves to, through RecordCurrentTab for
 * both tab taps and page swipes. The back key is offered to a browse page that can step up a
 * level.
 */
using Android.OS;
using Android.Views;
using AndroidX.ViewPager2.Widget;
using Google.Android.Material.Tabs;
using System;

namespace mp.Fragments
{
	public partial class CategoriesFragment : BaseFragment
	{
		TabLayout m_TabLayout;
		ViewPager2 m_ViewPager;

		/// <summary>
		/// Set when the view opens on a stored tab other than 0, so the page callback that jump
		/// triggers skips one cache write and leaves the stored value, -1 included, untouched.
		/// </summary>
		bool m_DefaultTabSet = false;

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			return inflater.Inflate(Resource.Layout.FragmentCategories, container, false);
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);

			m_ViewPager = view.FindViewById<ViewPager2>(Resource.Id.categories_viewpager);

			var adapter = new CategoriesPagerAdapter(this);
			m_ViewPager.Adapter = adapter;

			m_TabLayout = view.FindViewById<TabLayout>(Resource.Id.categories_tablayout);

			m_ViewPager.RegisterOnPageChangeCallback(new PageChangeCallback(this));

			int currentTabPosition = 0;

			currentTabPosition = LocalCache.GetDefaultCategoriesTab();

			if (currentTabPosition >= m_ViewPager.Adapter.ItemCount)
			{
				currentTabPosition = 0;
			}

			// -1 means no tab stored: open on tab 0, or on tab 1 when there are no recent
			// categories.
			if (currentTabPosition == -1)
			{
				currentTabPosition = 0;

				if (!new Core.ViewModels.CategoriesListViewModel().AreThereRecentCategories())
				{
					++currentTabPosition;
				}
			}

			// Tab 0 is where the pager starts, so only a later tab needs the jump.
			if (currentTabPosition > 0)
			{
				m_DefaultTabSet = true;
				m_ViewPager.SetCurrentItem(currentTabPosition, false);
			}

			m_TabLayout.TabSelected += onTabSelected;
		}

		public override bool OnBackPressed()
		{
			// The back key goes to the page only when categories are not chosen full screen. If
			// the current page is a browse page with a level above, it goes up and the press
			// counts as handled.
			if (ObbeRex.Resources.Constants.cCategoriesChooserFullScreen == false)
			{
				// See if the browse categories fragment has a sub-level of categories it is showing
				var browseFragment = (m_ViewPager.Adapter as CategoriesPagerAdapter).GetFragment(m_ViewPager.CurrentItem) as CategoriesBrowseFragment;

				if (browseFragment != null)
				{
					if (browseFragment.CanGoUp())
					{
						browseFragment.GoUp();
						return true;
					}
				}
			}

			return false;
		}

		public void SelectTab(int position)
		{
			m_TabLayout.SelectTab(m_TabLayout.GetTabAt(position));
		}

		public void RecordCurrentTab(int position)
		{
			if (!this.m_DefaultTabSet)
			{
				LocalCache.SetDefaultCategoriesTab(position);
			}

			m_DefaultTabSet = false;
		}

		void onTabSelected(object sender, TabLayout.TabSelectedEventArgs e)
		{
			m_ViewPager.SetCurrentItem(m_TabLayout.SelectedTabPosition, true);
			RecordCurrentTab(m_TabLayout.SelectedTabPosition);
		}

		public class PageChangeCallback : ViewPager2.OnPageChangeCallback
		{
			/// <summary>
			/// Weak, so the callback registered on the pager doesn't keep the fragment alive; when
			/// DeRef yields nothing the page change is ignored.
			/// </summary>
			private WeakReference<CategoriesFragment> m_Fragment;

			public PageChangeCallback(CategoriesFragment fragment)
			{
				m_Fragment = new WeakReference<CategoriesFragment>(fragment);
			}

			public override void OnPageSelected(int position)
			{
				var fragment = m_Fragment.DeRef();
				if (fragment != null)
				{
					fragment.SelectTab(position);
					fragment.RecordCurrentTab(position);
				}
			}
		}
	}
}
