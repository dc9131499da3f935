using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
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
        // The recorded exception whose stack passes through the given frame.
        static string Recorded(string frame) =>
            AndroidHost.DumpScreen().Split("\n  System.").Single(e => e.Contains(frame));

        static ChatActivity OpenChat(long threadId)
        {
            var main = App.Main();
            AndroidHost.Act(() => main.ShowThread(threadId, 3, 70, false, false));
            return Assert.IsType<ChatActivity>(AndroidHost.CurrentActivity);
        }

        [Fact]
        public void TheDetailsMessageButtonOpensTheChatWithTheContactWhoseLoadStopsAtTheUsersToken()
        {
            var main = App.Main();
            var details = AndroidHost.Launch<ItemDetailsActivity>(ItemDetailsActivity.NewIntent(main, 42));
            var fragment = (ItemDetailsFragment)details.SupportFragmentManager.FindFragmentById(Android.Resource.Id.Content);
            var model = (ItemDetailsViewModel)typeof(ItemDetailsFragment).GetField("viewModel", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(fragment);
            model.ItemDetails = new ItemDetail { Contacts = new[] { new ContactDetails { User = new UserPublicProfile { UserId = 5 } } } };

            AndroidHost.Act(() => details.FindViewById<Button>(Resource.Id.btnMessage).PerformClick());

            var chat = Assert.IsType<ChatActivity>(AndroidHost.CurrentActivity);
            Assert.Equal((-1L, 42L, 5L, true), (chat.Intent.GetLongExtra("threadid", 0), chat.Intent.GetLongExtra("adid", 0), chat.Intent.GetLongExtra("userid", 0), chat.Intent.GetBooleanExtra("loadlastthread", false)));
            var load = Recorded("at mp.ChatActivity.LoadThreads");
            Assert.Contains("StringLookup", load);
            Assert.Contains("at mp.AuthorizationProvider.Get", load);
        }

        [Fact]
        public void MainShowsAThreadInTheChatButNotOneAskedForOnlyInASplitView()
        {
            var main = App.Main();
            AndroidHost.Act(() => main.ShowThread(7, 3, 70, true, true));
            Assert.Same(main, AndroidHost.CurrentActivity);

            var chat = OpenChat(7);
            Assert.Equal((7L, 70L, 3L), (chat.Intent.GetLongExtra("threadid", 0), chat.Intent.GetLongExtra("adid", 0), chat.Intent.GetLongExtra("userid", 0)));
        }

        [Fact]
        public void ANewMessagePushShowsInTheOpenThreadAndAReadPushMarksIt()
        {
            var chat = OpenChat(7);
            var data = new Dictionary<string, string>
            {
                ["messageType"] = "1", ["Title"] = "Anna", ["Body"] = "Is it still for sale?", ["Message_Text"] = "Is it still for sale?",
                ["Message_ThreadID"] = "7", ["Message_ID"] = "31", ["Message_NotifyingSender"] = "true",
            };
            AndroidHost.Act(() => new MPFirebaseMessagingService().OnMessageReceived(new RemoteMessage(data)));

            var row = (RVMessagesAdapterViewHolder)chat.FindViewById<RecyclerView>(Resource.Id.messages_list).FindViewHolderForAdapterPosition(0);
            Assert.Equal(("Is it still for sale?", Resource.Layout.rvmessages_row, ViewStates.Gone), (row.tvMessage.Text, row.ItemViewType, row.ReadIndicator.Visibility));

            var read = new Intent(chat, typeof(PushMessageReceiver)).SetAction(BroadcastIntents.PushNotificationAction);
            read.PutExtra(BroadcastIntents.PushPayloadExtra, "{\"ThreadID\":7,\"LastMsgReadID\":31}");
            read.PutExtra(BroadcastIntents.PushTypeExtra, MessageEventTypes.MessageRead);
            AndroidHost.Act(() => chat.SendBroadcast(read));
            Assert.Equal(ViewStates.Visible, row.ReadIndicator.Visibility);
        }
    }
}
