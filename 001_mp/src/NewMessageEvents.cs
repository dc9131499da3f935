/// <summary>
/// Single new-message event name, sharing its value with MessageNotificationTypes.NewMessageType.
/// </summary>
class NewMessageEvents
{
    public const string NewMessageEvent = "newmessage";
}
