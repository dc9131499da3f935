// Stand-in for Android.Accounts: the AccountManager that AccountHelper reads the app's accounts from. It
// holds the accounts added to it, and auth tokens and user data set on an account are read back (in
// memory). Also the callback contract of its asynchronous requests, and the authenticator base class, whose
// binder holds it for the system (AndroidHost.AddAccount, AndroidHost.GetAuthToken).
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;
using Android.Runtime;

namespace Android.Accounts
{
	public class Account : Java.Lang.Object
	{
		public Account(string name, string type)
		{
			Name = name;
			Type = type;
		}

		public string Name { get; }
		public string Type { get; }
	}

	public class AccountManager : Java.Lang.Object
	{
		public const string KeyAccountName = "authAccount";
		public const string KeyAuthtoken = "authtoken";

		static readonly AccountManager instance = new AccountManager();
		readonly Dictionary<(string, string, string), string> values = new Dictionary<(string, string, string), string>();

		public static AccountManager Get(Context context) => instance;

		public Account[] GetAccountsByType(string type)
		{
			lock (values)
				return accounts.FindAll(a => a.Type == type).ToArray();
		}

		public string PeekAuthToken(Account account, string authTokenType) => Read(account, "authtoken:" + authTokenType);
		public void SetAuthToken(Account account, string authTokenType, string authToken) => Write(account, "authtoken:" + authTokenType, authToken);
		public string GetUserData(Account account, string key) => Read(account, key);
		public void SetUserData(Account account, string key, string value) => Write(account, key, value);

		string Read(Account account, string key)
		{
			lock (values)
				return values.TryGetValue((account.Type, account.Name, key), out var value) ? value : null;
		}

		void Write(Account account, string key, string value)
		{
			lock (values)
				values[(account.Type, account.Name, key)] = value;
		}

		public const string KeyIntent = "intent";
		public const string KeyAccountType = "accountType";
		public const string KeyAccountAuthenticatorResponse = "accountAuthenticatorResponse";

		readonly List<Account> accounts = new List<Account>();

		public bool AddAccountExplicitly(Account account, string password, Android.OS.Bundle userdata)
		{
			lock (values)
			{
				if (accounts.Exists(a => a.Type == account.Type && a.Name == account.Name))
					return false;
				accounts.Add(account);
				return true;
			}
		}

		// Forgets the accounts added so far (a test's fresh start).
		public static void Reset()
		{
			lock (instance.values)
			{
				instance.values.Clear();
				instance.accounts.Clear();
			}
		}
	}

	public interface IAccountManagerCallback : IJavaObject
	{
		void Run(IAccountManagerFuture future);
	}

	public interface IAccountManagerFuture : IJavaObject
	{
		Task<Java.Lang.Object> GetResultAsync(long timeout, Java.Util.Concurrent.TimeUnit unit);
	}

	public class AccountAuthenticatorResponse : Java.Lang.Object, Android.OS.IParcelable
	{
		public int DescribeContents() => 0;

		public void WriteToParcel(Android.OS.Parcel dest, [GeneratedEnum] Android.OS.ParcelableWriteFlags flags)
		{
		}
	}

	// The app's authenticator; the system reaches it through IBinder.
	public abstract class AbstractAccountAuthenticator : Java.Lang.Object
	{
		protected AbstractAccountAuthenticator(Context context) => IBinder = new AuthenticatorBinder(this);

		public Android.OS.IBinder IBinder { get; }

		public abstract Android.OS.Bundle AddAccount(AccountAuthenticatorResponse response, string accountType, string authTokenType, string[] requiredFeatures, Android.OS.Bundle options);

		public abstract Android.OS.Bundle GetAuthToken(AccountAuthenticatorResponse response, Account account, string authTokenType, Android.OS.Bundle options);
	}

	internal class AuthenticatorBinder : Android.OS.Binder
	{
		internal AuthenticatorBinder(AbstractAccountAuthenticator authenticator) => Authenticator = authenticator;

		internal AbstractAccountAuthenticator Authenticator { get; }
	}
}
