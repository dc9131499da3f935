/// <summary>
/// Four constant key names for access tokens: the app's own, plus Facebook, Google and Apple.
/// </summary>
class AccessTokenKeys
{
    public const string WellaniaAccessTokenKey = "wellania_access_token";
    public const string FacebookAccessTokenKey = "facebook_access_token";
    public const string GoogleAccessTokenKey = "google_access_token";
    public const string AppleAccessTokenKey = "apple_access_token";
}
