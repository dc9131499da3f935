using System;
using System.Threading.Tasks;
using Google.Android.Material.Navigation;
using AndroidX.DrawerLayout.Widget;
using Android.Views;
using mp.Activities;

namespace mp.Fragments
{

	public partial class OnNavigationItemSelectedListener : Java.Lang.Object, NavigationView.IOnNavigationItemSelectedListener
	{
		DrawerLayout _drawerLayout;

		MainActivity _activity;

#if SYNC_TASK
		// Nothing calls it, and SyncTaskProvider and TaskCompletionHandler exist nowhere.
		private async Task RunSyncAsync()
		{
			await SyncTaskProvider.RunSync(_activity);
		}

		private sealed partial class SyncCompletionHandler
		{
			public SyncCompletionHandler()
			{
			}

			/// <summary>
			/// Completion is reported for Target whatever state the finished task ended in.
			/// </summary>
			internal void OnSyncCompleted(Task task)
			{
				TaskCompletionHandler.Complete(Target);
			}
		}
#endif

		public OnNavigationItemSelectedListener(MainActivity activity, DrawerLayout drawerLayout)
		{
			_activity = activity;
			_drawerLayout = drawerLayout;
		}

		/// <summary>
		/// Opens the item's screen, a fragment in frame_container or an activity of its own, and
		/// closes the drawer. The items whose screens are not in the app yet open nothing.
		/// </summary>
		public bool OnNavigationItemSelected(IMenuItem menuItem)
		{
			switch (menuItem.ItemId)
			{
				case Resource.Id.nav_home:
					_activity.SupportFragmentManager.AddOrReplaceFragment(Resource.Id.frame_container, new HomeFragment(), null);
					break;
				case Resource.Id.nav_categories:
					_activity.SupportFragmentManager.AddOrReplaceFragment(Resource.Id.frame_container, new CategoriesFragment(), null);
					break;
				case Resource.Id.nav_search:
					_activity.SupportFragmentManager.AddOrReplaceFragment(Resource.Id.frame_container, new SearchFragment(), null);
					break;
				case Resource.Id.nav_add_listing:
					_activity.StartActivity(UserItemsActivity.NewInstance(_activity, -1L, -1L));
					break;
				case Resource.Id.nav_jobs:
					_activity.SupportFragmentManager.AddOrReplaceFragment(Resource.Id.frame_container, JobsFragment.NewInstance(""), null);
					break;
				case Resource.Id.nav_my_listings:
					_activity.SupportFragmentManager.AddOrReplaceFragment(Resource.Id.frame_container, MyListingsFragment.NewInstance(), null);
					break;
				case Resource.Id.nav_watched:
					_activity.SupportFragmentManager.AddOrReplaceFragment(Resource.Id.frame_container, WatchedListingsFragment.NewInstance(), null);
					break;
				case Resource.Id.nav_about:
					_activity.StartActivity(typeof(AboutActivity));
					break;
				case Resource.Id.nav_current_activity:
					_activity.SupportFragmentManager.AddOrReplaceFragment(Resource.Id.frame_container, MyAccountFragment.NewInstance(), null);
					break;
				case Resource.Id.nav_my_orders:
					_activity.SupportFragmentManager.AddOrReplaceFragment(Resource.Id.frame_container, MyOrdersFragment.NewInstance(), null);
					break;
				case Resource.Id.nav_feedback:
					_activity.SupportFragmentManager.AddOrReplaceFragment(Resource.Id.frame_container, new FeedbackFragment(), null);
					break;
				case Resource.Id.nav_login:
					_activity.StartActivity(typeof(LoginActivity));
					break;
				case Resource.Id.nav_change_password:
					_activity.SupportFragmentManager.AddOrReplaceFragment(Resource.Id.frame_container, ForgotPasswordFragment.NewInstance(), null);
					break;
				case Resource.Id.nav_validate_mobile:
					_activity.SupportFragmentManager.AddOrReplaceFragment(Resource.Id.frame_container, ValidateMobileFragment.NewInstance(), FragmentTags.ValidateMobileFragmentTag);
					break;
				default:
					return false;
			}

			_drawerLayout.CloseDrawers();
			return true;
		}
	}
}
