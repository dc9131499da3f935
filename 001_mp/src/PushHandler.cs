using System.Collections.Generic;
using mp.Libs;

/// <summary>
/// Hands the message pushes that PushMessageReceiver reads to the screens registered for them,
/// while they are registered.
/// </summary>
static class PushHandler
{
	static readonly List<IPushCallbacks> callbacks = new List<IPushCallbacks>();

	public static void Register(IPushCallbacks screen)
	{
		if (!callbacks.Contains(screen))
			callbacks.Add(screen);
	}

	public static void Unregister(IPushCallbacks screen)
	{
		callbacks.Remove(screen);
	}

	public static void Push_NewMessage(ObbeRex.Models.MessagePushData data)
	{
		foreach (var screen in callbacks.ToArray())
			screen.Push_NewMessage(data);
	}

	public static void Push_MessageRead(ObbeRex.Models.MessageReadPushData data)
	{
		foreach (var screen in callbacks.ToArray())
			screen.Push_MessageRead(data);
	}
}
