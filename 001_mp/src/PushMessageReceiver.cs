/*
 * Receives broadcasts carrying PushNotificationAction, reads a JSON payload and an event type from
 * the intent, and hands the deserialized payload to the PushHandler method for that type.
 */
using System;
using Android.App;
using Android.Content;
using ObbeRex;
using Newtonsoft.Json;

[BroadcastReceiver]
[IntentFilter(new[] { BroadcastIntents.PushNotificationAction })]
internal partial class PushMessageReceiver : BroadcastReceiver
{
	public override void OnReceive(Context context, Intent intent)
	{
		var message = intent.GetStringExtra(BroadcastIntents.PushPayloadExtra);
		var action = intent.GetStringExtra(BroadcastIntents.PushTypeExtra);
		// Event types other than the two cases are ignored. Any exception from parsing or from the
		// handlers is swallowed, so a malformed push is dropped silently.
		try {
			switch (action) {
                case MessageEventTypes.MessageNew:
                    var newMsg = JsonConvert.DeserializeObject<ObbeRex.Models.MessagePushData>(message);
                    PushHandler.Push_NewMessage(newMsg);
                    break;
                case MessageEventTypes.MessageRead:
                    var readMsg = JsonConvert.DeserializeObject<ObbeRex.Models.MessageReadPushData>(message);
                    PushHandler.Push_MessageRead(readMsg);
					break;
			}
		} catch (Exception) { }
    }
}
