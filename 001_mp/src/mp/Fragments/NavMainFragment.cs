using System;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Google.Android.Material.Navigation;
using Bumptech.Glide;
using Bumptech.Glide.Request;
using Newtonsoft.Json;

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
		bool _created;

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
				if (action == StringLookup.GetString(7882))
				{
					AccountChangedHandler.Handle(this.Owner);
					SessionChangedHandler.Handle(this.Owner);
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

			// A restored fragment takes its state from the bundle and skips the version-cache
			// lookup.
			if (savedInstanceState != null)
			{
				RestoreState(savedInstanceState);
			}
			else
			{
				DefaultSet();
			}

			// Must be set before _populate below, which does nothing while this is false.
			_created = true;

			// Login fields are re-read from the account provider even after a restore;
			// UpdateAvailable is never set here, so it keeps the restored or cached value.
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
			var cachedVersionResult = VersionService.GetVersionCheck();

			// With no cached check, UpdateAvailable keeps its previous value.
			if (cachedVersionResult != null)
			{
				LoggedOnUser.UpdateAvailable = VersionMapper.IsUpdateAvailable(cachedVersionResult);
			}
		}

		public override void OnAttach(Context context)
		{
			base.OnAttach(context);

			// Paired with the unregistration in OnDetach, so broadcasts reach the fragment only
			// while attached.
			RegisterBroadcast();
		}

		public override void OnDetach()
		{
			base.OnDetach();

			UnregisterBroadcast();
		}

		public void RegisterBroadcast()
		{
			// A new receiver is made on every attach; the field must hold the registered one so
			// detach unregisters that same instance.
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
				// The whole LoggedOnUser is stored as JSON under _stateKey; the restore side has
				// to read the same key.
				bundle.PutString(_stateKey, JsonConvert.SerializeObject(LoggedOnUser));
			}
		}

		private void _getLoggedOnInfo()
		{

			var user = AccountProvider.GetLoggedOnUser();

			if (user != null)
			{
				LoggedOnUser.IsLoggedOn = true;
				LoggedOnUser.Username = UsernameResolver.GetUsername(user);
				LoggedOnUser.ProfileImage = ProfileImageResolver.GetProfilePicturePath(user);
				LoggedOnUser.ShowAccount = ShowAccountResolver.GetShowAccount(user);
				LoggedOnUser.HasShares = HasSharesResolver.GetHasShares(user);
				LoggedOnUser.Impersonating = ImpersonationResolver.GetWasImpersonate(user);
				LoggedOnUser.AccountName = AccountNameResolver.GetAccountName(user);
				// An impersonating session shows the person's full name; otherwise the company
				// name.
				LoggedOnUser.NameOrCompany = ImpersonationResolver.GetWasImpersonate(user) ? PersonNameResolver.GetFullName(user) : CompanyNameResolver.GetCompanyName(user);
			}
			else
			{
				// Only these fields are reset; the other account fields keep the values from the
				// last logged-on user.
				LoggedOnUser.IsLoggedOn = false;
				LoggedOnUser.Username = "";
				LoggedOnUser.ProfileImage = "";
				LoggedOnUser.ShowAccount = false;
			}
		}

		private void _populate()
		{
			// Returns early until OnViewCreated has bound the views, so calls made before then
			// touch no null fields.
			if (!_created)
			{
				return;
			}

			var menu = _navigationView.Menu;

			if (IsLoggedOnResolver.IsLoggedIn(LoggedOnUser))
			{
				_notLoggedOnArea.Visibility = ViewStates.Gone;
				_loggedOnArea.Visibility = ViewStates.Visible;
				_name.Text = HeaderNameResolver.GetDisplayName(LoggedOnUser);

				if (!String.IsNullOrEmpty(ProfileImageUrlResolver.GetProfileImage(LoggedOnUser)))
				{
					// When the check fails, no load is started and the view keeps whatever image
					// it had.
					if (ConnectivityChecker.CheckImageLoadOkay(_profileImage.Context))
					{
						Glide.With(_profileImage.Context).Load(ProfileImageUrlResolver.GetProfileImage(LoggedOnUser)).Apply(RequestOptions.FitCenterTransform()).Apply(RequestOptions.CircleCropTransform()).Into(_profileImage);
					}
				}


				if (menu != null)
				{
					menu.FindItem(Resource.Id.nav_change_password).SetVisible(true);
					menu.FindItem(Resource.Id.nav_login).SetVisible(false);

					menu.FindItem(Resource.Id.nav_current_activity).SetVisible(ShowBusinessOptionResolver.NavMenuAccountCurrStatementActiveEnabled(LoggedOnUser));
					// Enabled is the inverse of the business resolver that also drives the header
					// areas below.
					menu.FindItem(Resource.Id.nav_current_activity).SetEnabled(!IsBusinessAccountResolver.NavMenuCurrActivityEnabled(LoggedOnUser));

					menu.FindItem(Resource.Id.nav_page_settings).SetVisible(true).SetEnabled(!IsBusinessAccountResolver.NavMenuCurrActivityEnabled(LoggedOnUser));
				}

				_drillDownArea.Visibility = ShowImpersonationBannerResolver.NavMenuUpgradeEnabled(LoggedOnUser) ? ViewStates.Visible : ViewStates.Gone;
				_updateArea.Visibility = IsBusinessAccountResolver.NavMenuCurrActivityEnabled(LoggedOnUser) ? ViewStates.Visible : ViewStates.Gone;

				_accountName.Visibility = IsBusinessAccountResolver.NavMenuCurrActivityEnabled(LoggedOnUser) ? ViewStates.Visible : ViewStates.Gone;
				// Account name and gold balance are never visible together; each follows the same
				// resolver with opposite sense.
				_currentGold.Visibility = !IsBusinessAccountResolver.NavMenuCurrActivityEnabled(LoggedOnUser) ? ViewStates.Visible : ViewStates.Gone;

				_currentSilver.Text = StringLookup.GetString(7930) + AccountNumberResolver.GetImpersonateName(LoggedOnUser);

				TextBinder.SetTextViewHTML(_impersonateUser, AccountLabelResolver.GetNavMenuCurrentBalanceTextVals(LoggedOnUser));
			}
			else
			{
				_notLoggedOnArea.Visibility = ViewStates.Visible;
				_loggedOnArea.Visibility = ViewStates.Gone;

				if (menu != null)
				{
					menu.FindItem(Resource.Id.nav_change_password).SetVisible(false);
					menu.FindItem(Resource.Id.nav_login).SetVisible(true);

					// Hidden items are set back to enabled, undoing any disable from a previous
					// logged-on pass.
					menu.FindItem(Resource.Id.nav_current_activity).SetVisible(false).SetEnabled(true);
					menu.FindItem(Resource.Id.nav_page_settings).SetVisible(false).SetEnabled(true);
				}
				_drillDownArea.Visibility = ViewStates.Gone;
			}

			_feedbackArea.Visibility = ShowSignInPanelResolver.MenuFeedbackEnabled(LoggedOnUser) ? ViewStates.Visible : ViewStates.Gone;
		}

		private void SendFeedback(object sender, EventArgs e)
		{
			SignInLauncher.SendFeedback(Context);
		}
	}
}
