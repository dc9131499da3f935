/// <summary>
/// Two channel id strings: one for new messages, one for expired listings.
/// </summary>
class NotificationChannels2
{
    public const string NewMessageChannel = "com.wellania.app.newmessage";
    public const string ExpiredListingsChannel = "com.wellania.app.expiredlistings";
}
