/// <summary>
/// Event type strings for a new message and a message being read.
/// </summary>
class MessageEventTypes
{
    public const string MessageNew = "message_new";
    public const string MessageRead = "message_read";
}
