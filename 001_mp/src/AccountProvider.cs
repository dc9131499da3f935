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
        return new UserDetailsBasic
        {
            Username = LocalCache.GetUsername(),
            Name = (info.FirstName + " " + info.LastName).Trim(),
            Email = info.Email,
            ProfileImage = info.Avatar,
            IsImpersonating = LocalCache.IsImpersonating()
        };
    }
}
