using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;
using mp.Libs;

namespace mp.Services
{
    /// <summary>
    /// Whether someone is signed in on the device: the app's accounts are kept by the account
    /// manager, and signing in adds one.
    /// </summary>
    static class LoginChecker
    {
        public static Task<bool> CheckAsync(Context context)
        {
            return Task.FromResult(AccountHelper.GetAllUsers(context, new List<UserAccountInfo>()));
        }
    }
}
