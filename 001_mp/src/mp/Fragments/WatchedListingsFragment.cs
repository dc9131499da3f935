/*
 * Hosts the watch list as tabbed pages. Once a sign-in check succeeds, the shared watch list is
 * reloaded and a new ListingPagerAdapter is put on the pager, and the tabs follow it. The selected
 * tab's page id is stored in the watch list. Edit and save actions from the options menu reach the
 * live page at the current index through the adapter's record of instantiated fragments. Edit mode
 * is reflected both in the shared ShowChecks flag and in which menu is inflated.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.ViewPager.Widget;
using Google.Android.Material.Tabs;
using RalmeMex;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace mp.Fragments
{
    [FragmentOptions(HasDefaultMenu = true)]
    public partial class WatchedListingsFragment : BaseFragment
    {
        private ViewPager _pager;
        private TabLayout _tbMyListings;
        private ListingPagerAdapter _pagerAdapter;
        private LinearLayout _llNoResults;

        public static WatchedListingsFragment NewInstance()
        {
            return new WatchedListingsFragment();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.watched_listings, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            _pager = view.FindViewById<ViewPager>(Resource.Id.watched_pager);
            // With this off, the pager does not save or restore its own state with the parent
            // hierarchy; its pages come from the freshly built adapter.
            _pager.SaveFromParentEnabled = false;

            _tbMyListings = View.FindViewById<TabLayout>(Resource.Id.tb_watched_listings);
            // Tabs are created from the adapter's page titles, so they appear once RebuildPages
            // sets the adapter.
            _tbMyListings.SetupWithViewPager(_pager);

            _tbMyListings.TabSelected += _tbMyListings_TabSelected;

            _llNoResults = view.FindViewById<LinearLayout>(Resource.Id.ll_no_results);
        }



        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            // The InvalidateOptionsMenu calls in edit and cancel make this run again, so it swaps
            // between the two menus; only the normal menu passes through the base.
            if(IsEditMode)
            {
                inflater.Inflate(Resource.Menu.menu_watched_listings_edit, menu);
            }
            else
            {
                base.OnCreateOptionsMenu(menu, inflater);
                inflater.Inflate(Resource.Menu.menu_watched_listings, menu);
            }
        }

        private void _tbMyListings_TabSelected(object sender, TabLayout.TabSelectedEventArgs e)
        {
            // The tab position is used as an index into PageIds, the same list the adapter counts
            // its pages from.
            GlobalCache.WatchList.CurrentPageId = GlobalCache.WatchList.PageIds[e.Tab.Position];
        }

        // Load data
        public override async void OnTokenAcquired()
        {
            await GetData();
        }

        public override async void OnTokenAlreadyAcquired()
        {
            await GetData();
        }


        private async Task<bool> CheckLoggedIn()
        {
            // Any status other than 200 OK counts as not logged in; the callback passed to the
            // check routes to TokenRetryHandler.
            var statusCode = await UserService.CheckLoggedInAsync(_ => TokenRetryHandler.HandleLoginRequired(this));

            var loggedIn = statusCode == HttpStatusCode.OK;

            return loggedIn;
        }


        private async void RebuildPages()
        {
            List<long> pageIds = GlobalCache.WatchList.PageIds;

            // A null list leaves the current pager as it is.
            if (pageIds == null)
                return;

            // Reset adapter before the pages are reloaded
            _pager.Adapter = null;

            await GlobalCache.WatchList.GetPages(AuthorizationProvider.Get(Activity));

            // The child fragment manager is used because the pages are nested inside this
            // fragment.
            _pagerAdapter = new ListingPagerAdapter(ChildFragmentManager, this);

            _pager.Adapter = _pagerAdapter;
            _pager.Adapter.NotifyDataSetChanged();
            _pager.Invalidate();

            _tbMyListings.Visibility = ViewStates.Visible;

            bool isNoResults = false;
            if (pageIds.Count == 0)
                isNoResults = true;

            _llNoResults.SetVisibleOrGone(isNoResults);
        }

        private void SelectCurrentPage()
        {
            // Set Current page Id to watch list when we cancel edit mode
            var pageIndex = GlobalCache.WatchList.PageIds.FindIndex(this.PageFound);

            // An id not found in the list falls back to the first tab. GetTabAt can still return
            // null when there are no tabs.
            if (pageIndex == -1) pageIndex = 0;

            TabLayout.Tab tab = _tbMyListings.GetTabAt(pageIndex);
            tab?.Select();
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.action_edit:

                    EditClicked();

                    return true;

                case Resource.Id.action_save:

                    SaveClicked();

                    return true;
            }

            // Other items are passed to the base, but false is returned whatever the base does.
            base.OnOptionsItemSelected(item);
            return false;
        }

        private void EditClicked()
        {
            EnableEditMode(true);              
            // Forces OnCreateOptionsMenu to run again and choose between the menus by IsEditMode.
            Activity.InvalidateOptionsMenu();

            // ShowChecks is set before TellUserToSaveChanges because that method passes this flag
            // to the current page.
            GlobalCache.WatchList.ShowChecks = true;

            TellUserToSaveChanges();
        }

        public override void OnEditModeCancelled()
        {
            GlobalCache.WatchList.ShowChecks = false;

            Activity.InvalidateOptionsMenu();

            TellUserToSaveChanges();
        }

        private void TellUserToSaveChanges()
        {
            // Only a page the adapter has already instantiated is found; when there is none,
            // nothing happens.
            WatchedListingsPageFragment fragment = this.GetCurrentFragment(GlobalCache.WatchList.CurrentPageIndex);

            if(fragment != null)
            {
                fragment.SetShowChecks(GlobalCache.WatchList.ShowChecks);

                fragment.InitList();
            }
        }


        private async void SaveClicked()
        {
            WatchedListingsPageFragment fragment = GetCurrentFragment(GlobalCache.WatchList.CurrentPageIndex);

            if (fragment == null)
                return;

            await fragment.UnwatchSelected();
        }

        



        private WatchedListingsPageFragment GetCurrentFragment(int pageIndex)
        {
            // Null is returned when no pages are on screen or the pager has no
            // ListingPagerAdapter, such as while RebuildPages awaits the reload; callers check for
            // it.
            if (_pager.ChildCount == 0) return null;

            var adapter = _pager.Adapter as ListingPagerAdapter;
            if (adapter == null) return null;

            return adapter.FindCachedFragment(pageIndex) as WatchedListingsPageFragment;
        }


        private bool PageFound(long id)
        {
            return id == GlobalCache.WatchList.CurrentPageId;
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
        }

        public override void OnViewStateRestored(Bundle savedInstanceState)
        {
            base.OnViewStateRestored(savedInstanceState);
        }

        /// <summary>
        /// A signed-in user gets the tabs built again from the watch list.
        /// </summary>
        private async Task GetData()
        {
            if (await CheckLoggedIn())
            {
                // RebuildPages is async void, so GetData completes before the pages are loaded.
                RebuildPages();
            }
        }

        /// <summary>
        /// The page of the watch list with this id.
        /// </summary>
        public Fragment GetPageFragment(long pageId)
        {
            // Makes a new page on every call; the adapter calls it only for positions that have no
            // live fragment.
            return WatchedListingsPageFragment.NewInstance(pageId);
        }

        /// <summary>
        /// Whether a user is signed in; when not, and promptLogin is set, the user is told to log in.
        /// </summary>
        public bool CheckSignedIn(bool promptLogin = false)
        {
            // Reads IsUserLoggedIn directly, without the server call that CheckLoggedIn makes.
            bool signedIn = IsUserLoggedIn;
            if (!signedIn && promptLogin)
            {
                TokenRetryHandler.HandleLoginRequired(this);
            }

            return signedIn;
        }
    }
}
