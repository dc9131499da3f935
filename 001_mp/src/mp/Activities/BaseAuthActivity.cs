using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Android.Accounts;
using mp.Core.ViewModels;
using mp.Libs;
using Polly;

namespace mp.Activities
{
	/// <summary>
	/// Base of the sign-in screen: the sign-in state, the account that a sign-in saves on the device,
	/// and the choice among the accounts linked to one outside sign-in.
	/// </summary>
	public class BaseAuthActivity : BaseActivity
	{
		public LoginViewModel Model = new LoginViewModel();

		/// <summary>
		/// Raised once a sign-in is saved on the device.
		/// </summary>
		protected event EventHandler LoggedIn;

		/// <summary>
		/// Raised with the username the user picked among the linked accounts.
		/// </summary>
		protected event EventHandler<string> AccountPicked;

		/// <summary>
		/// Runs the action, and twice more if its task fails; the last failure is rethrown.
		/// </summary>
		protected Task RunWithRetry(Func<Task> action)
		{
			return Policy.Handle<Exception>().RetryAsync(2).ExecuteAsync(_ => action(), CancellationToken.None, true);
		}

		/// <summary>
		/// A user new to this device: their account details are read with the new token, then saved.
		/// </summary>
		protected async Task FetchUserProfile(string token, string username, string password)
		{
			var client = Factory.FetchByCode(token, 0, this, CancellationToken.None);
			var result = await client.GetUserDetails();
			if (result.Item1 == HttpStatusCode.OK && result.Item2 != null)
			{
				var user = result.Item2;
				SaveThings(user.UserID, username, password, user.UserID, username, token, "", user.ProfileImage);
			}
		}

		/// <summary>
		/// Keeps the signed-in user as an account of this app on the device (added when it is not
		/// there yet) with its tokens, makes them the app's user, and raises LoggedIn.
		/// </summary>
		protected void SaveThings(long userId, string username, string password, long ownerId, string ownerUsername, string authToken, string refreshToken, string profilePicUrl)
		{
			var am = AccountManager.Get(this);
			var account = AccountHelper.GetAccount(this, username);
			if (account == null)
			{
				account = new Account(username, AccountHelper.GetAccountType(this));
				am.AddAccountExplicitly(account, password, null);
			}
			am.SetAuthToken(account, AccountHelper.GetAuthTokenType(this), authToken);
			am.SetUserData(account, AccountHelper.KeyRefreshToken, refreshToken);
			am.SetUserData(account, AccountHelper.KeyIdentity, userId.ToString());
			am.SetUserData(account, AccountHelper.KeyUserPassword, password);
			am.SetUserData(account, AccountHelper.KeyProfilePic, profilePicUrl);
			am.SetUserData(account, AccountHelper.KeyOwnerId, ownerId.ToString());
			am.SetUserData(account, AccountHelper.KeyOwnerUser, ownerUsername);
			Model.AuthToken = authToken;
			Model.ProfilePicUrl = profilePicUrl;
			LocalCache.SetUsername(username);
			LocalCache.SetUserId(userId);
			LoggedIn?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Shows the profiles of the given accounts for the user to pick one; OK raises AccountPicked.
		/// </summary>
		protected async Task LoadUserProfiles(string[] usernames)
		{
			var client = Factory.FetchRecord(0, this, CancellationToken.None);
			var result = await client.GetProfilesAsync(usernames);
			if (result.Item1 != HttpStatusCode.OK || result.Item2 == null)
				return;
			var profiles = result.Item2.Profiles.Select(p => SelectUserInfo.UserAndCompany(p, "")).ToList();
			SelectUserDialog dialog = null;
			dialog = new SelectUserDialog(this, (s, e) => AccountPicked?.Invoke(this, dialog.SelectedUsername), null);
			dialog.ShowPopup(Model.ProviderFriendlyName, profiles, new List<int>());
		}
	}
}
