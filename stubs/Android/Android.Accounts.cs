// Stand-in for Android.Accounts: the AccountManager that AccountHelper reads the app's accounts from. It
// holds no accounts (nothing in the app adds one); auth tokens and user data set on an account are read
// back (in memory). Also the callback contract of its asynchronous requests.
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

		public Account[] GetAccountsByType(string type) => new Account[0];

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
	}

	public interface IAccountManagerCallback : IJavaObject
	{
		void Run(IAccountManagerFuture future);
	}

	public interface IAccountManagerFuture : IJavaObject
	{
		Task<Java.Lang.Object> GetResultAsync(long timeout, Java.Util.Concurrent.TimeUnit unit);
	}
}
