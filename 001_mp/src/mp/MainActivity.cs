using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.Core.View;
using AndroidX.DrawerLayout.Widget;
using AndroidX.LocalBroadcastManager.Content;
using mp.Activities;
using mp.Core.Models;
using mp.Fragments;
using mp.Libs;
using mp.Services;

namespace mp
{
	/// <summary>
	/// The launcher: the screens go into frame_container, with the navigation drawer on the left
	/// and the filter drawer on the right. The clients it is handed to ask it about failed requests.
	/// </summary>
	[Activity(Label = "@string/app_name", MainLauncher = true, Theme = "@style/MyTheme")]
	public class MainActivity : BaseActivity, IFilterActivity
	{
		DrawerLayout drawer;

		/// <summary>
		/// The filters of the list on screen: the filter drawer edits them, and the list reads them
		/// back when told that they changed.
		/// </summary>
		public PageFilters Filters { get; set; }

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			SetContentView(Resource.Layout.activity_main);
			drawer = FindViewById<DrawerLayout>(Resource.Id.drawer_layout);

			// The start screen; after a recreation the fragment manager has it back already.
			if (savedInstanceState == null)
			{
				SupportFragmentManager.BeginTransaction()
					.Add(Resource.Id.frame_container, StartScreen())
					.Commit();
				SupportFragmentManager.BeginTransaction()
					.Add(Resource.Id.nav_drawer, new NavMainFragment())
					.Commit();
			}

			// The background service reports on the reference data and the app's version.
			backgroundReceiver = new BackgroundReceiver(this);
			var backgroundFilter = new IntentFilter("BackgroundStatus");
			backgroundFilter.AddAction(BroadcastIntents.CheckForUpdatesResultAction);
			LocalBroadcastManager.GetInstance(this).RegisterReceiver(backgroundReceiver, backgroundFilter);
			StartService(BackgroundService.NewIntent(this, BackgroundService.Actions.LoadCache));
			StartService(BackgroundService.NewIntent(this, BackgroundService.Actions.CheckForUpdates));

			// Posted, so the screen is up before the channels are made.
			new Handler(MainLooper).Post(() => NotificationUtils.CreateNotificationChannels(this));
		}

		/// <summary>
		/// The screen in frame_container, when its list takes filters and sort.
		/// </summary>
		IFilterableFragment Filterable => SupportFragmentManager.FindFragmentById(Resource.Id.frame_container) as IFilterableFragment;

		/// <summary>
		/// The flyout in the filter drawer.
		/// </summary>
		IFilterContainer Flyout => SupportFragmentManager.FindFragmentById(Resource.Id.filter_drawer) as IFilterContainer;

		public void OpenFilterDrawer() => drawer.OpenDrawer(GravityCompat.End);

		public void CloseFilterDrawer() => drawer.CloseDrawer(GravityCompat.End);

		public void CloseFilters()
		{
			CloseFilterDrawer();
			OnFlyoutClosed();
		}

		public void CloseAndApplySort() => CloseFilterDrawer();

		public void OnFlyoutClosed()
		{
			Flyout?.FlyoutClosed();
			Filterable?.FiltersClosed();
		}

		public void FiltersChanged() => Filterable?.FiltersChanged();

		public void SortChanged(long lSortValue) => Filterable?.SortChanged(lSortValue);

		public bool IsQuerySearch() => Filters != null && Filters.IsQuerySearch();

		public void HomeFilter(bool animate = true) => Flyout?.HomeFilter(animate);

		/// <summary>
		/// The screen the activity opens on: home.
		/// </summary>
		protected virtual AndroidX.Fragment.App.Fragment StartScreen() => new HomeFragment();

		/// <summary>
		/// The screen in frame_container may take Back for itself (the categories go up a level);
		/// otherwise Back goes on as usual.
		/// </summary>
		public override void OnBackPressed()
		{
			if ((SupportFragmentManager.FindFragmentById(Resource.Id.frame_container) as BaseFragment)?.OnBackPressed() != true)
			{
				base.OnBackPressed();
			}
		}

		/// <summary>
		/// A screen the user came to see makes the day count as a day the app was used; a screen that
		/// has left its activity counts nothing. From the second day of use on, the rating dialog is
		/// shown once.
		/// </summary>
		public static void AttemptRecordLastViewedDate(AndroidX.Fragment.App.Fragment fragment)
		{
			if (fragment.Activity.IsSafe())
			{
				if (LocalCache.IncrementUsageDays() >= 2 && !LocalCache.IsRatingDialogShown())
				{
					new ReviewDialog(fragment.Activity).ShowDialog();
					LocalCache.MarkRatingDialogShown();
				}
			}
		}

		BackgroundReceiver backgroundReceiver;

		protected override void OnDestroy()
		{
			LocalBroadcastManager.GetInstance(this).UnregisterReceiver(backgroundReceiver);
			base.OnDestroy();
		}

		/// <summary>
		/// The service only keeps a failed request's error for the screen: it is shown here. A
		/// version that must be installed sends the user to the store.
		/// </summary>
		class BackgroundReceiver : BroadcastReceiver
		{
			readonly MainActivity owner;

			public BackgroundReceiver(MainActivity owner) => this.owner = owner;

			public override void OnReceive(Context context, Intent intent)
			{
				if (intent.Action == BroadcastIntents.CheckForUpdatesResultAction)
				{
					if (intent.GetBooleanExtra(BroadcastIntents.FlagExtra, false) && LocalCache.GetVersionResult()?.Required == true)
					{
						Helpers.StartGooglePlayUpdate(owner);
					}
				}
				else if (!string.IsNullOrEmpty(intent.GetStringExtra(BroadcastIntents.SecondaryExtra)))
				{
					Helpers.ShowDialog(owner, intent.GetStringExtra(BroadcastIntents.PendingExtra), intent.GetStringExtra(BroadcastIntents.SecondaryExtra), DialogType.OK);
				}
			}
		}
	}
}
