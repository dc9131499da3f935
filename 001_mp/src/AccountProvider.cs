using Android.Accounts;
using Android.App;
using mp.Libs;
using RalmeMex;

/// <summary>
/// The logged-on user as the app keeps them on the device.
/// </summary>
static class AccountProvider
{
    /// <summary>
    /// The logged-on user's details from the local store, or null when nobody is logged on.
    /// </summary>
    public static UserDetailsBasic GetLoggedOnUser()
    {
        if (LocalCache.GetUserId() <= 0)
        {
            return null;
        }

        var info = LocalCache.GetUserInfo() ?? new LocalCache.UserInfo();
        var username = LocalCache.GetUsername();
        // The login keeps the account's owner, picture and what the server tells of the account with
        // the user's account on the device.
        var account = AccountHelper.GetAccount(Application.Context, username);
        var accounts = AccountManager.Get(Application.Context);
        return new UserDetailsBasic
        {
            Username = username,
            Name = (info.FirstName + " " + info.LastName).Trim(),
            Email = info.Email,
            ProfileImage = account == null ? info.Avatar : accounts.GetUserData(account, AccountHelper.KeyProfilePic),
            IsImpersonating = LocalCache.IsImpersonating(),
            OwnerUser = account == null ? null : accounts.GetUserData(account, AccountHelper.KeyOwnerUser),
            ShowAccountLink = account != null && accounts.GetUserData(account, AccountHelper.KeyShowAccountLink) == bool.TrueString,
            HasShares = account != null && accounts.GetUserData(account, AccountHelper.KeyHasShares) == bool.TrueString,
            Company = account == null ? null : accounts.GetUserData(account, AccountHelper.KeyCompany)
        };
    }
}
