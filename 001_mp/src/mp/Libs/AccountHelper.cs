/*
 * Reads and updates the app's accounts in the Android AccountManager, where each account stores a
 * cached auth token and keeps its refresh token as user data. Lookups filter accounts by the
 * account type taken from string resources, match the username exactly, and copy the result into
 * UserAccountInfo objects. QueryAndRefresh adds a network step: it asks the API client resolved
 * from the Autofac container for new tokens and writes them back to the account.
 * MyAccountManagerCallback turns the result bundle of an asynchronous AccountManager request into
 * a UserAccountInfo for a handler.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Accounts;
using Autofac;

namespace mp.Libs
{
    public class AccountHelper
    {
        /// <summary>
        /// Key for the refresh token in account user data; MyAccountManagerCallback also reads it
        /// from result bundles.
        /// </summary>
        public static string KeyRefreshToken = "wellaniarefreshtoken";
        public static string KeyIdentity = "wellaniaidentity";
        public static string KeyUserPassword = "wellaniapassword";
        public static string KeyProfilePic = "wellaniaprofilepic";

        public static string KeyOwnerId = "AccountOwnerId";
        public static string KeyOwnerUser = "AccountOwnerUsername";
        public static string KeyShowAccountLink = "AccountShowAccountLink";
        public static string KeyHasShares = "AccountHasShares";
        public static string KeyCompany = "AccountCompany";

        /// <summary>
        /// Empties the caller's list before filling it, so the list holds only current accounts;
        /// returns whether any exist. PeekAuthToken only reads the cached token, so an entry's
        /// AuthToken can be null.
        /// </summary>
        public static bool GetAllUsers(Context context, List<UserAccountInfo> accountInfo)
        {
            var authTokenType = context.Resources.GetString(Resource.String.authTokenType);
            var accountType = context.Resources.GetString(Resource.String.accountType);
            accountInfo.Clear();
            var am = AccountManager.Get(context);
            var accounts = am.GetAccountsByType(accountType);
            foreach (var item in accounts)
            {
                var token = am.PeekAuthToken(item, authTokenType);
                var refreshToken = am.GetUserData(item, KeyRefreshToken);
                accountInfo.Add(new UserAccountInfo() { Username = item.Name, AuthToken = token, RefreshToken = refreshToken });
            }
            return accounts.Length > 0;
        }

        public static UserAccountInfo GetUser(Context context, string username)
        {
            var account = AccountHelper.GetAccount(context, username);
            if (account != null)
                return AccountHelper.GetUserInfo(context, account);
            return null;
        }

        public static UserAccountInfo GetUserInfo(Context context, Android.Accounts.Account account)
        {
            var am = AccountManager.Get(context);
            var authTokenType = GetAuthTokenType(context);
            var token = am.PeekAuthToken(account, authTokenType);
            var refreshToken = am.GetUserData(account, AccountHelper.KeyRefreshToken);
            var userInfo = new UserAccountInfo() { Username = account.Name, AuthToken = token, RefreshToken = refreshToken };
            return userInfo;
        }

        /// <summary>
        /// Scans the accounts with an exact, case-sensitive name match. Returns null when no
        /// account has the name or no account of the type exists.
        /// </summary>
        public static Android.Accounts.Account GetAccount(Context context, string username)
        {
            string accountName = GetAccountType(context);
            AccountManager am = Android.Accounts.AccountManager.Get(context);
            Android.Accounts.Account[] accounts = am.GetAccountsByType(accountName);
            if (accounts.Length <= 0)
                return null;

            foreach (Android.Accounts.Account account in accounts) {
                if (account.Name == username) {
                    return account;
                }
            }
            return null;
        }

        public static String GetAuthTokenType(Context context)
        {
            return context.Resources.GetString(Resource.String.authTokenType);
        }

        public static String GetAccountType(Context context)
        {
            return context.Resources.GetString(Resource.String.accountType);
        }

        /// <summary>
        /// Returns null when the account is missing or when the refresh call does not return OK
        /// with content. On OK with a non-empty access token, the new access and refresh tokens go
        /// both into AccountManager and into the returned object. On OK with an empty access token,
        /// the old tokens come back unchanged.
        /// </summary>
        public static async Task<UserAccountInfo> QueryAndRefresh(Context context, string username)
        {
            UserAccountInfo userInfo = null;
            var account = AccountHelper.GetAccount(context, username);
            if (account != null)
            {
                userInfo = GetUserInfo(context, account);
                using (var scope = MainApp.Container.BeginLifetimeScope())
                {
                    var httpApi = scope.Resolve<IApiClient>();
                    // The client carries this user's token and lives only inside the lifetime scope,
                    // so it is disposed along with the scope after the await.
                    var tokenClient = httpApi.FetchFiltered(userInfo.AuthToken, 0, null, System.Threading.CancellationToken.None);
                    var refreshResponse = await tokenClient.RefreshToken(userInfo.RefreshToken);
                    var status = refreshResponse.Item1;
                    var content = refreshResponse.Item2;
                    if (status == System.Net.HttpStatusCode.OK && content != null)
                    {
                        if (!string.IsNullOrEmpty(content.Access_token))
                        {
                            var am = AccountManager.Get(context);
                            var authtokenType = AccountHelper.GetAuthTokenType(context);
                            am.SetAuthToken(account, authtokenType, content.Access_token);
                            am.SetUserData(account, KeyRefreshToken, content.Refresh_token);
                            userInfo.AuthToken = content.Access_token;
                            userInfo.RefreshToken = content.Refresh_token;
                        }
                    }
                    else
                        userInfo = null;
                }
            }
            return userInfo;
        }
    }

    public class MyAccountManagerCallback : Java.Lang.Object, IAccountManagerCallback
    {
        /// <summary>
        /// May be null; Run calls it through ?.
        /// </summary>
        public AuthTokenEventHandler Handler;

        public MyAccountManagerCallback(AuthTokenEventHandler handler)
        {
            this.Handler = handler;
        }

        /// <summary>
        /// Because Run is async void, no exception reaches the caller; all are swallowed, and the
        /// handler is then not called. GetResultAsync waits at most 10 seconds for the bundle.
        /// </summary>
        public async void Run(IAccountManagerFuture future)
        {
            try {
                var result = (Android.OS.Bundle)await future.GetResultAsync(10, Java.Util.Concurrent.TimeUnit.Seconds);
                var username = result.GetString(AccountManager.KeyAccountName);
                var token = result.GetString(AccountManager.KeyAuthtoken);
                var refreshtoken = result.GetString(AccountHelper.KeyRefreshToken);
                // Only a non-empty token is passed on; a result without one produces no callback.
                if (!string.IsNullOrEmpty(token))
                {
                    var userInfo = new UserAccountInfo() { Username = username, AuthToken = token, RefreshToken = refreshtoken };
                    Handler?.Invoke(userInfo);
                }
            }
            catch (Exception) { }
        }
    }
}
