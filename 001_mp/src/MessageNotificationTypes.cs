/// <summary>
/// One notification type string, equal in value to NewMessageEvents.NewMessageEvent.
/// </summary>
class MessageNotificationTypes
{
    public const string NewMessageType = "newmessage";
}
