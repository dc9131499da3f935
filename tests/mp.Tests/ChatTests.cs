/*
 * Exercises the chat screen through pushes, notification taps and the Message button on a
 * listing's details. The helpers build the two ways into a ChatActivity. One is a new-message push
 * followed by a tap on the last posted notification. The other is listing 42's details with a
 * single contact forced into its view model. Tests then send text, read rows of the messages list
 * or inject broadcasts. They check the intent extras, each row's text, time, progress and read
 * mark, and the exceptions the host records when a load or send reaches a server call.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.LocalBroadcastManager.Content;
using AndroidX.RecyclerView.Widget;
using Firebase.Messaging;
using mp.Core.ViewModels;
using mp.Fragments;
using mp.Services;
using RalmeMex;
using Xunit;

namespace mp.Tests
{
    public class ChatTests
    {
        /// <summary>
        /// Builds a messageType "2" payload with the thread id as a string and hands it straight to
        /// the messaging service. The service is expected to post the notification that
        /// TapNotification later opens.
        /// </summary>
        static void Push(long threadId, string text) => AndroidHost.Act(() => new MPFirebaseMessagingService().OnMessageReceived(new RemoteMessage(new Dictionary<string, string>
        {
            ["messageType"] = "2", ["Title"] = "Anna", ["Body"] = text, ["Message_Text"] = text, ["Message_ThreadID"] = threadId.ToString(),
        })));

        /// <summary>
        /// Starts the intent behind the newest posted notification. Last throws if nothing was
        /// posted, so a push must come first.
        /// </summary>
        static void TapNotification() => AndroidHost.Act(() => Application.Context.StartActivity(NotificationManager.Posted.Last().ContentIntent.Intent));

        // The chat as a tapped new-message notification opens it, on the push's thread.
        static ChatActivity OpenChat(long threadId)
        {
            // The main activity must be running before the push, so the notification has an app to
            // open into.
            App.Main();
            Push(threadId, "Hello");
            TapNotification();
            return Assert.IsType<ChatActivity>(AndroidHost.CurrentActivity);
        }

        // The chat as the Message button of listing 42's details opens it, for its one contact (user 5).
        static ChatActivity ChatFromDetails()
        {
            var main = App.Main();
            var details = AndroidHost.Launch<ItemDetailsActivity>(ItemDetailsActivity.NewIntent(main, 42));
            var fragment = (ItemDetailsFragment)details.SupportFragmentManager.FindFragmentById(Android.Resource.Id.Content);
            // Reads the fragment's private viewModel field by reflection, which fails at runtime
            // if that field is renamed.
            var model = (ItemDetailsViewModel)typeof(ItemDetailsFragment).GetField("viewModel", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(fragment);
            // Replaces the listing's details with exactly one contact, user 5, so the Message
            // button has a single person to open the chat with.
            model.ItemDetails = new ItemDetail { Contacts = new[] { new ContactDetails { User = new UserPublicProfile { UserId = 5 } } } };

            AndroidHost.Act(() => details.FindViewById<Button>(Resource.Id.btnMessage).PerformClick());
            return Assert.IsType<ChatActivity>(AndroidHost.CurrentActivity);
        }

        /// <summary>
        /// Setting the text and clicking Send run in one Act, so the click sees the new text.
        /// </summary>
        static void Send(ChatActivity chat, string text) => AndroidHost.Act(() =>
        {
            chat.FindViewById<EditText>(Resource.Id.editTextMessage).Text = text;
            chat.FindViewById<Button>(Resource.Id.buttonSend).PerformClick();
        });

        /// <summary>
        /// FindViewHolderForAdapterPosition returns null for a row that is not laid out, so any
        /// property read on the result then throws.
        /// </summary>
        static RVMessagesAdapterViewHolder Row(ChatActivity chat, int position) =>
            (RVMessagesAdapterViewHolder)chat.FindViewById<RecyclerView>(Resource.Id.messages_list).FindViewHolderForAdapterPosition(position);

        [Fact]
        public void TheDetailsMessageButtonOpensTheChatWithTheContactWhoseLoadStopsAtTheUsersToken()
        {
            var chat = ChatFromDetails();
            // Each Get call has a default (0 or false), so a missing extra fails the comparison.
            // The expected extras are thread -1, listing 42, user 5 and loadlastthread true.
            Assert.Equal((-1L, 42L, 5L, true), (chat.Intent.GetLongExtra("threadid", 0), chat.Intent.GetLongExtra("adid", 0), chat.Intent.GetLongExtra("userid", 0), chat.Intent.GetBooleanExtra("loadlastthread", false)));
            // The recorded trace of LoadThreads must show it reaching the authorization lookup of
            // the user's token.
            var load = App.Recorded("at mp.ChatActivity.LoadThreads");
            Assert.Contains("StringLookup", load);
            Assert.Contains("at mp.AuthorizationProvider.Get", load);
        }

        [Fact]
        public void ANewMessagePushShowsInTheOpenThreadAndAReadPushMarksIt()
        {
            var chat = OpenChat(7);
            // This is a messageType "1" push for the open thread 7, carrying message id 31. The
            // read event below refers to that id.
            var data = new Dictionary<string, string>
            {
                ["messageType"] = "1", ["Title"] = "Anna", ["Body"] = "Is it still for sale?", ["Message_Text"] = "Is it still for sale?",
                ["Message_ThreadID"] = "7", ["Message_ID"] = "31", ["Message_NotifyingSender"] = "true",
            };
            AndroidHost.Act(() => new MPFirebaseMessagingService().OnMessageReceived(new RemoteMessage(data)));

            var row = (RVMessagesAdapterViewHolder)chat.FindViewById<RecyclerView>(Resource.Id.messages_list).FindViewHolderForAdapterPosition(0);
            // The new message must take row 0, use the rvmessages_row layout as its view type, and
            // start with its read mark hidden.
            Assert.Equal(("Is it still for sale?", Resource.Layout.rvmessages_row, ViewStates.Gone), (row.tvMessage.Text, row.ItemViewType, row.ReadIndicator.Visibility));

            // The read event is sent to PushMessageReceiver by explicit intent. Its payload names
            // thread 7 and last read id 31, matching the message just shown.
            var read = new Intent(chat, typeof(PushMessageReceiver)).SetAction(BroadcastIntents.PushNotificationAction);
            read.PutExtra(BroadcastIntents.PushPayloadExtra, "{\"ThreadID\":7,\"LastMsgReadID\":31}");
            read.PutExtra(BroadcastIntents.PushTypeExtra, MessageEventTypes.MessageRead);
            AndroidHost.Act(() => chat.SendBroadcast(read));
            Assert.Equal(ViewStates.Visible, row.ReadIndicator.Visibility);
        }

        [Fact]
        public void TwoMessagesInANewThreadShowPendingAndGoToTheServiceUpToWhereTheThreadIsCreated()
        {
            var chat = ChatFromDetails();
            // The load would show the listing's row: a thread not yet on the server, with the contact.
            AndroidHost.Act(() => chat.ShowThread(0, 5, 42, false, false));
            // Counting the recorded exceptions first lets the test isolate the ones the two sends
            // add.
            int before = AndroidHost.Exceptions.Count;

            Send(chat, "Hello");
            Send(chat, "Is it still for sale?");

            // Both messages must sit as pending rows with their progress shown, and the input must
            // be cleared after each send.
            Assert.Equal(("Hello", ViewStates.Visible), (Row(chat, 0).tvMessage.Text, Row(chat, 0).Progress.Visibility));
            Assert.Equal(("Is it still for sale?", ViewStates.Visible), (Row(chat, 1).tvMessage.Text, Row(chat, 1).Progress.Visibility));
            Assert.Equal("", chat.FindViewById<EditText>(Resource.Id.editTextMessage).Text);
            // Each send must add exactly one exception. Each one passes through
            // ThreadsClient.CreateThread inside BackgroundService.createMessageThread, so both
            // messages try to create the thread.
            var sends = AndroidHost.Exceptions.Skip(before).ToList();
            Assert.Equal(2, sends.Count);
            Assert.All(sends, e => App.AssertHiddenString(e));
            Assert.All(sends, e => Assert.Contains("ThreadsClient.CreateThread", e.ToString()));
            Assert.All(sends, e => Assert.Contains("BackgroundService.createMessageThread", e.ToString()));

            // The service's answer for the first: the message sent takes the pending one's place.
            var uid = ((RVMessagesAdapter)chat.FindViewById<RecyclerView>(Resource.Id.messages_list).GetAdapter()).Messages[0].UID.Value;
            var sent = new CommentData { ID = 31, Comment = "Hello", TimeStamp = "10:00", IsMyMessage = true, UID = uid };
            // The answer arrives as a local broadcast for listing 42. After it, row 0 shows the
            // sent text and time with progress gone, while row 1 stays pending because only the
            // first message was answered.
            AndroidHost.Act(() => LocalBroadcastManager.GetInstance(chat).SendBroadcast(BroadcastIntents.CreateCommentIntent(200, 42, uid, sent)));
            Assert.Equal(("Hello", "10:00", ViewStates.Gone), (Row(chat, 0).tvMessage.Text, Row(chat, 0).tvTime.Text, Row(chat, 0).Progress.Visibility));
            Assert.Equal(ViewStates.Visible, Row(chat, 1).Progress.Visibility);
        }

        [Fact]
        public void AMessageInAnOpenThreadGoesToTheServiceUpToWhereItIsSent()
        {
            var chat = OpenChat(7);
            // Thread 7 already exists, so this send must take the message path rather than thread
            // creation.
            int before = AndroidHost.Exceptions.Count;

            Send(chat, "Hello");

            // Single fails unless the send records exactly one exception, and it must come from
            // ThreadsClient.SendMessage via BackgroundService.sendMessage.
            var e = AndroidHost.Exceptions.Skip(before).Single();
            App.AssertHiddenString(e);
            Assert.Contains("ThreadsClient.SendMessage", e.ToString());
            Assert.Contains("BackgroundService.sendMessage", e.ToString());
        }

        [Fact]
        public void ATappedNotificationShowsItsThreadInTheChatAlreadyOpen()
        {
            var chat = OpenChat(7);
            Push(8, "Hello");
            TapNotification();
            // Tapping a notification for thread 8 while the chat is open must reuse the same
            // ChatActivity instead of starting a new one.
            Assert.Same(chat, AndroidHost.CurrentActivity);
            Push(8, "Is it still for sale?");
            // The next push for thread 8 lands in row 0 of that chat, so the open chat has
            // switched to thread 8.
            Assert.Equal("Is it still for sale?", Row(chat, 0).tvMessage.Text);
        }
    }
}
