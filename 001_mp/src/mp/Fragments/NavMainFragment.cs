/*
 * Keeps the navigation drawer's header and menu in step with the logged-on user. A local broadcast
 * receiver is registered in OnAttach and removed in OnDetach. OnViewCreated binds the views, then
 * loads the model either from the saved bundle or from the cached version result, and finally
 * calls _getLoggedOnInfo and _populate. The same refresh pair runs again whenever the broadcast
 * arrives. All state lives in LoggedOnUser, which is written to the bundle as JSON. Header and
 * feedback clicks fire menu items, so the selection listener does every navigation.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.DrawerLayout.Widget;
using AndroidX.Fragment.App;
using Google.Android.Material.Navigation;
using Bumptech.Glide;
using Bumptech.Glide.Request;
using Newtonsoft.Json;
using mp.Core.ViewModels;

namespace mp.Fragments
{
	public partial class NavMainFragment : BaseFragment
	{
		View _notLoggedOnArea, _loggedOnArea;
		TextView _name;
		ImageView _profileImage;
		NavigationView _navigationView;
		View _updateArea;
		TextView _accountName, _currentGold, _currentSilver, _impersonateUser;
		View _drillDownArea;
		View _feedbackArea;
		Button _feedbackButton;
		/// <summary>
		/// Set only at the end of OnViewCreated. The receiver is live from OnAttach, earlier than
		/// the views are bound, so _populate returns early until this is true instead of touching
		/// null views.
		/// </summary>
		bool _created;

		/// <summary>
		/// The same key is used by SaveState to write the JSON and by RestoreState to read it back.
		/// </summary>
		static string _stateKey = StringLookup.GetString(7872);
		FragmentReceiver _receiver;
		class FragmentReceiver : BroadcastReceiver
		{
			public NavMainFragment Owner;
			public FragmentReceiver(NavMainFragment owner)
			{
				this.Owner = owner;
			}
			public override void OnReceive(Context context, Intent intent)
			{
				string action = intent.Action;
				// The filter in RegisterBroadcast uses the same string, so this check matches only
				// that action.
				if (action == StringLookup.GetString(7839))
				{
					// The model is refreshed first so that _populate draws current values.
					this.Owner._getLoggedOnInfo();
					this.Owner._populate();
				}
				return;
			}
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			View view = inflater.Inflate(Resource.Layout.nav_main_fragment, container, false);

			return view;
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);

			_navigationView = view.FindViewById<Google.Android.Material.Navigation.NavigationView>(Resource.Id.nav_view);

			// The cast requires the hosting activity to be a MainActivity; any other host throws
			// here.
			_navigationView.SetNavigationItemSelectedListener(new OnNavigationItemSelectedListener((MainActivity)Activity, Activity.FindViewById<DrawerLayout>(Resource.Id.drawer_layout)));

			var navigationHeaderView = _navigationView.GetHeaderView(0);

			_notLoggedOnArea = navigationHeaderView.FindViewById(Resource.Id.notLoggedOnArea);
			_loggedOnArea = navigationHeaderView.FindViewById(Resource.Id.loggedOnArea);
			_name = navigationHeaderView.FindViewById<TextView>(Resource.Id.name);
			_profileImage = navigationHeaderView.FindViewById<ImageView>(Resource.Id.profileImage);
			_drillDownArea = navigationHeaderView.FindViewById(Resource.Id.drillDownArea);
			_accountName = navigationHeaderView.FindViewById<TextView>(Resource.Id.accountName);
			_currentGold = navigationHeaderView.FindViewById<TextView>(Resource.Id.currentGold);
			_currentSilver = navigationHeaderView.FindViewById<TextView>(Resource.Id.currentSilver);
			_impersonateUser = navigationHeaderView.FindViewById<TextView>(Resource.Id.impersonateUser);
			_updateArea = navigationHeaderView.FindViewById(Resource.Id.updateArea);

			_drillDownArea.Click += OnDrillDownClick;
			_notLoggedOnArea.Click += OnNotLoggedOnAreaClick;

			_feedbackArea = view.FindViewById(Resource.Id.feedbackArea);
			_feedbackButton = view.FindViewById<Button>(Resource.Id.feedbackButton);
			_feedbackArea.Click += SendFeedback;
			_feedbackButton.Click += SendFeedback;

			// The bundle path restores the whole model, including UpdateAvailable. The fresh path
			// reads only UpdateAvailable from the cache. Both paths then have their login fields
			// overwritten by _getLoggedOnInfo.
			if (savedInstanceState != null)
			{
				RestoreState(savedInstanceState);
			}
			else
			{
				DefaultSet();
			}

			_created = true;

			_getLoggedOnInfo();
			_populate();
		}

		private void DefaultSet()
		{
			// determine if update needed
			GetUpdateCache();
		}

		private void GetUpdateCache()
		{
			var cachedVersionResult = LocalCache.GetVersionResult();

			if (cachedVersionResult != null)
			{
				// With no cached result, UpdateAvailable keeps the model's default.
				LoggedOnUser.UpdateAvailable = cachedVersionResult.Available;
			}
		}

		public override void OnAttach(Context context)
		{
			base.OnAttach(context);

			RegisterBroadcast();
		}

		public override void OnDetach()
		{
			base.OnDetach();

			UnregisterBroadcast();
		}

		public void RegisterBroadcast()
		{
			// A new receiver is created on each attach, and UnregisterBroadcast releases the most
			// recent one.
			_receiver = new FragmentReceiver(this);
			IntentFilter intentFilter = new IntentFilter(StringLookup.GetString(7839));
			AndroidX.LocalBroadcastManager.Content.LocalBroadcastManager.GetInstance(Context).RegisterReceiver(_receiver, intentFilter);
		}
		public void UnregisterBroadcast()
		{
			AndroidX.LocalBroadcastManager.Content.LocalBroadcastManager.GetInstance(Context).UnregisterReceiver(_receiver);
		}


		public override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);

			SaveState(outState);
		}

		private void SaveState(Bundle bundle)
		{
			if (bundle != null)
			{
				// The whole model is serialized, so every field survives recreation.
				bundle.PutString(_stateKey, JsonConvert.SerializeObject(LoggedOnUser));
			}
		}

		private void _getLoggedOnInfo()
		{

			var user = AccountProvider.GetLoggedOnUser();

			if (user != null)
			{
				LoggedOnUser.IsLoggedOn = true;
				LoggedOnUser.Username = user.Username;
				LoggedOnUser.ProfileImage = user.ProfileImage;
				LoggedOnUser.ShowAccount = user.ShowAccountLink;
				LoggedOnUser.HasShares = user.HasShares;
				LoggedOnUser.Impersonating = user.IsImpersonating;
				LoggedOnUser.AccountName = user.OwnerUser;
				// An impersonating user shows Name, and anyone else shows Company.
				LoggedOnUser.NameOrCompany = user.IsImpersonating ? user.Name : user.Company;
			}
			else
			{
				// Only these four fields are cleared. The impersonation, shares and account fields
				// keep their old values, but _populate reads them only in its logged-on branch.
				LoggedOnUser.IsLoggedOn = false;
				LoggedOnUser.Username = "";
				LoggedOnUser.ProfileImage = "";
				LoggedOnUser.ShowAccount = false;
			}
		}

		private void _populate()
		{
			if (!_created)
			{
				return;
			}

			var menu = _navigationView.Menu;

			if (LoggedOnUser.IsLoggedOn)
			{
				_notLoggedOnArea.Visibility = ViewStates.Gone;
				_loggedOnArea.Visibility = ViewStates.Visible;
				_name.Text = LoggedOnUser.Username;

				// An empty URL or a failed connectivity check skips the load, and the ImageView
				// keeps what it showed before.
				if (!String.IsNullOrEmpty(LoggedOnUser.ProfileImage))
				{
					if (ConnectivityChecker.CheckImageLoadOkay(_profileImage.Context))
					{
						Glide.With(_profileImage.Context).Load(LoggedOnUser.ProfileImage).Apply(RequestOptions.FitCenterTransform()).Apply(RequestOptions.CircleCropTransform()).Into(_profileImage);
					}
				}


				if (menu != null)
				{
					menu.FindItem(Resource.Id.nav_change_password).SetVisible(true);
					menu.FindItem(Resource.Id.nav_login).SetVisible(false);

					menu.FindItem(Resource.Id.nav_current_activity).SetVisible(LoggedOnUser.ShowAccount);
					// Enabled is the inverse of the impersonation flag that also drives the header
					// areas below.
					menu.FindItem(Resource.Id.nav_current_activity).SetEnabled(!LoggedOnUser.Impersonating);

					// For example, an impersonating user gets a settings item that is visible but
					// disabled, and a normal user gets it enabled.
					menu.FindItem(Resource.Id.nav_page_settings).SetVisible(true).SetEnabled(!LoggedOnUser.Impersonating);
				}

				_drillDownArea.Visibility = LoggedOnUser.HasShares ? ViewStates.Visible : ViewStates.Gone;
				// This area is driven by the impersonation flag, not by UpdateAvailable.
				_updateArea.Visibility = LoggedOnUser.Impersonating ? ViewStates.Visible : ViewStates.Gone;

				_accountName.Visibility = LoggedOnUser.Impersonating ? ViewStates.Visible : ViewStates.Gone;
				// Account name and gold balance are never visible together; each follows the
				// impersonation flag with opposite sense.
				_currentGold.Visibility = !LoggedOnUser.Impersonating ? ViewStates.Visible : ViewStates.Gone;

				_currentSilver.Text = StringLookup.GetString(7930) + LoggedOnUser.AccountName;

				TextBinder.SetTextViewHTML(_impersonateUser, LoggedOnUser.NameOrCompany);
			}
			else
			{
				_notLoggedOnArea.Visibility = ViewStates.Visible;
				_loggedOnArea.Visibility = ViewStates.Gone;

				if (menu != null)
				{
					menu.FindItem(Resource.Id.nav_change_password).SetVisible(false);
					menu.FindItem(Resource.Id.nav_login).SetVisible(true);

					// Enabled is reset to true here. A later login then sets it again from the
					// impersonation flag.
					menu.FindItem(Resource.Id.nav_current_activity).SetVisible(false).SetEnabled(true);
					menu.FindItem(Resource.Id.nav_page_settings).SetVisible(false).SetEnabled(true);
				}
				_drillDownArea.Visibility = ViewStates.Gone;
			}

			// Feedback is offered only to logged-on users, matching the header branch above.
			_feedbackArea.Visibility = LoggedOnUser.IsLoggedOn ? ViewStates.Visible : ViewStates.Gone;
		}

		private void SendFeedback(object sender, EventArgs e)
		{
			// Firing the menu item sends it to the selection listener, which replaces
			// frame_container with the feedback screen and closes the drawer.
			_navigationView.Menu.PerformIdentifierAction(Resource.Id.nav_feedback, 0);
		}

		/// <summary>
		/// The drawer's state: who is logged on and what the header and menu show for them.
		/// </summary>
		NavMainViewModel LoggedOnUser = new NavMainViewModel();

		/// <summary>
		/// Reads back what SaveState wrote.
		/// </summary>
		private void RestoreState(Bundle bundle)
		{
			// A null result from deserialization falls back to an empty model, so LoggedOnUser is
			// never left null.
			LoggedOnUser = JsonConvert.DeserializeObject<NavMainViewModel>(bundle.GetString(_stateKey)) ?? new NavMainViewModel();
		}

		/// <summary>
		/// The account figures lead to the account statement.
		/// </summary>
		private void OnDrillDownClick(object sender, EventArgs e)
		{
			// This opens the same screen as the account menu item, even when that item is disabled
			// during impersonation.
			_navigationView.Menu.PerformIdentifierAction(Resource.Id.nav_current_activity, 0);
		}

		/// <summary>
		/// The logged-off header leads to the login.
		/// </summary>
		private void OnNotLoggedOnAreaClick(object sender, EventArgs e)
		{
			// The login item starts the login activity through the same listener.
			_navigationView.Menu.PerformIdentifierAction(Resource.Id.nav_login, 0);
		}
	}
}
