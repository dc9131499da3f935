/*
 * Handles push tokens and push messages. A new token is saved in preferences and then set for the
 * current user. A message's data payload is turned into a JSON object and dispatched by its
 * messageType; types "1" and "2" both end in showMessage, which posts a chat notification and
 * broadcasts the payload to PushMessageReceiver.
 */
using System;
using Android.App;
using Android.Content;
using Firebase.Messaging;
using mp.Libs;
using Newtonsoft.Json;
using ObbeRex.Models;
using Org.Json;

namespace mp.Services
{
    [Service(Name = "com.wellania.app.mp.Services.MPFirebaseMessagingService")]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public partial class MPFirebaseMessagingService : FirebaseMessagingService
    {
        #region FirebaseMessagingService
        // async void: an exception thrown by SetPushTokenForCurrentUser cannot be caught by the caller.
        public async override void OnNewToken(string newToken)
        {
            base.OnNewToken(newToken);

            Diagnostics2.Log("##WellaNia## Received New Token");

            // Saved before the await, so the token is kept in preferences even if setting it for
            // the user fails.
            NotificationUtils.SavePushTokenInPrefs(newToken);

            await NotificationUtils.SetPushTokenForCurrentUser(newToken);
        }

        public override void OnMessageReceived(RemoteMessage remoteMessage)
        {
            if (remoteMessage == null)
                return;

            // Check if message contains a Notification Payload.
            if (remoteMessage.GetNotification() != null)
            {
                sendNotification(remoteMessage.GetNotification().Body);
            }

            // Check if message contains a data payload.
            if (remoteMessage.Data.Count > 0)
            {
                try {
                    // The payload map becomes a JSONObject; any exception while building or
                    // handling it is caught and ignored.
                    JSONObject json = new JSONObject(remoteMessage.Data);
                    handleNotificationJsonObj(json);
                }
                catch (Exception)
                {
                }
            }
        }
        #endregion FirebaseMessagingService

        void sendNotification(string messageBody)
        {
        }

        void handleNotificationJsonObj(JSONObject json)
        {
            // Payloads without messageType, or with a type other than "1" or "2", are ignored.
            if (json.Has("messageType"))
            {
                string notificationType = json.GetString("messageType");
                switch (notificationType)
                {
                    case "1":
                        // Seller Comment
                        handleSellerCommentJsonObj(json);
                        break;
                    case "2":
                        // Buyer Comment
                        handleBuyerCommentJsonObj(json);
                        break;
                }
            }
        }

        void handleSellerCommentJsonObj(JSONObject json)
        {
            showMessage(json);
        }

        void handleBuyerCommentJsonObj(JSONObject json)
        {
            showMessage(json);
        }

        /// <summary>
        /// The data payload carries the fields of the message push. It is shown as a notification
        /// that opens the chat on its thread, and told to the screens through PushMessageReceiver.
        /// </summary>
        void showMessage(JSONObject json)
        {
            // Deserialized from the JSON text, so the payload's fields are matched to
            // MessagePushData by name.
            var data = JsonConvert.DeserializeObject<MessagePushData>(json.ToString());

            // The notification uses the new-message channel and carries the payload's time stamp
            // and image URL.
            new NotificationUtils(this).ShowNotificationMessage(data.Title, data.Body, data.TimeStamp, NotificationChannels2.NewMessageChannel, ChatActivity.NewInstance(this, data.Message_ThreadID, data.ItemID, -1, false, true), data.ImageUrl);

            var intent = new Intent(this, typeof(PushMessageReceiver));
            intent.SetAction(BroadcastIntents.PushNotificationAction);
            // The receiver gets the payload serialized again as JSON, with the new-message event
            // type.
            intent.PutExtra(BroadcastIntents.PushPayloadExtra, JsonConvert.SerializeObject(data));
            intent.PutExtra(BroadcastIntents.PushTypeExtra, MessageEventTypes.MessageNew);
            SendBroadcast(intent);
        }
    }
}
