/*
 * Connects the app's accounts to the platform account manager: the service returns the binder of
 * an MPAuthenticator made in OnCreate, and its attributes register it for the authenticator action
 * with the XML description. The authenticator sends the user to LoginActivity when a login is
 * needed: always when an account is added, and on a token request only if the account has no
 * stored token.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Accounts;
using mp.Activities;
using mp.Libs;

namespace mp.Services
{
    [Service(Name = "com.wellania.app.mp.Services.MPAuthenticatorService")]
    [IntentFilter(new[] { "android.accounts.AccountAuthenticator" })]
    [MetaData("android.accounts.AccountAuthenticator", Resource = "@xml/authenticator")]
    public class MPAutenticatorService : Service
    {
        MPAuthenticator mAuthenticator;
        public override void OnCreate()
        {
            // Made once per service instance, so every bind gets the same authenticator.
            mAuthenticator = new MPAuthenticator(this);
        }
        public override IBinder OnBind(Intent intent)
        {
            return mAuthenticator.IBinder;
        }
    }

    public partial class MPAuthenticator : AbstractAccountAuthenticator
    {
        readonly Context context;
        public MPAuthenticator(Context context) : base(context)
        {
            this.context = context;
        }

        /// <summary>
        /// A new account is added by logging in: the answer is the login screen's intent.
        /// </summary>
        public override Bundle AddAccount(AccountAuthenticatorResponse response, string accountType, string authTokenType, string[] requiredFeatures, Bundle options)
        {
            var intent = new Intent(context, typeof(LoginActivity));
            intent.PutExtra(LoginActivity.ARG_ACCOUNT_TYPE, accountType);
            intent.PutExtra(LoginActivity.ARG_AUTH_TYPE, authTokenType);
            intent.PutExtra(LoginActivity.ARG_IS_ADDING_NEW_ACCOUNT, true);
            // Passing the response on lets the login screen return its result to the account
            // manager that asked.
            intent.PutExtra(AccountManager.KeyAccountAuthenticatorResponse, response);
            var bundle = new Bundle();
            // Returning an intent instead of an account tells the account manager to start that
            // screen.
            bundle.PutParcelable(AccountManager.KeyIntent, intent);
            return bundle;
        }

        /// <summary>
        /// The token stored with the account, with its refresh token; without one the user logs in
        /// again.
        /// </summary>
        public override Bundle GetAuthToken(AccountAuthenticatorResponse response, Account account, string authTokenType, Bundle options)
        {
            var bundle = new Bundle();
            var userInfo = AccountHelper.GetUserInfo(context, account);
            // A null or empty stored token falls through to the login intent, with the account
            // name filled in as the username.
            if (!string.IsNullOrEmpty(userInfo.AuthToken))
            {
                bundle.PutString(AccountManager.KeyAccountName, account.Name);
                bundle.PutString(AccountManager.KeyAccountType, account.Type);
                bundle.PutString(AccountManager.KeyAuthtoken, userInfo.AuthToken);
                // The refresh token goes under the app's own key beside the standard ones.
                bundle.PutString(AccountHelper.KeyRefreshToken, userInfo.RefreshToken);
                return bundle;
            }
            var intent = new Intent(context, typeof(LoginActivity));
            intent.PutExtra(LoginActivity.ARG_USERNAME, account.Name);
            intent.PutExtra(LoginActivity.ARG_ACCOUNT_TYPE, account.Type);
            intent.PutExtra(LoginActivity.ARG_AUTH_TYPE, authTokenType);
            intent.PutExtra(AccountManager.KeyAccountAuthenticatorResponse, response);
            bundle.PutParcelable(AccountManager.KeyIntent, intent);
            return bundle;
        }
    }
}
