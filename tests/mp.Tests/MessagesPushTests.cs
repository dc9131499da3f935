/*
 * Covers start-up broadcasts from the background work, MainActivity's display of a background
 * error, Firebase message pushes and tokens, and the message threads adapter. HeardReceiver and
 * PushProbe collect what the app sends them. The first is registered for local broadcasts, and the
 * second is registered with PushHandler for the length of one test. Pushes are fed to
 * MPFirebaseMessagingService.OnMessageReceived as a RemoteMessage built from a string dictionary,
 * and the posted notification is read back from NotificationManager.Posted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using AndroidX.LocalBroadcastManager.Content;
using AndroidX.RecyclerView.Widget;
using Firebase.Crashlytics;
using Firebase.Messaging;
using mp.Libs;
using mp.Services;
using ObbeRex.Models;
using RalmeMex;
using Xunit;

namespace mp.Tests
{
    // Notes the intents it is sent.
    class HeardReceiver : BroadcastReceiver
    {
        /// <summary>
        /// Intents in the order they arrived, read after the launch.
        /// </summary>
        public readonly List<Intent> Heard = new List<Intent>();

        public override void OnReceive(Context context, Intent intent) => Heard.Add(intent);
    }

    // A screen registered for message pushes; it notes what reaches it.
    class PushProbe : IPushCallbacks
    {
        public readonly List<MessagePushData> Messages = new List<MessagePushData>();

        public void Push_NewMessage(MessagePushData data) => Messages.Add(data);

        /// <summary>
        /// Read pushes are not recorded, and no test here sends one.
        /// </summary>
        public void Push_MessageRead(MessageReadPushData data)
        {
        }
    }

    public class MessagesPushTests
    {
        [Fact]
        public void StartLoadsTheCacheUpToItsClientThenBroadcastsTheStatusAndChecksForUpdates()
        {
            App.Start();
            var heard = new HeardReceiver();
            // One receiver listens for both the status action and the update-check result.
            var filter = new IntentFilter("BackgroundStatus");
            filter.AddAction(BroadcastIntents.CheckForUpdatesResultAction);
            LocalBroadcastManager.GetInstance(Application.Context).RegisterReceiver(heard, filter);
            // Crashlytics records are counted first, so only the records from this start are
            // searched.
            int recorded = FirebaseCrashlytics.Instance.Recorded.Count;

            AndroidHost.LaunchMainLauncher(typeof(MainApp).Assembly);

            // The cache's client stops at the hidden base address; the service logs that and reports.
            App.AssertHiddenString(Assert.ThrowsAny<Exception>(() => App.Await(ServiceLocator.Store.FetchById(0).GetCount())));
            Assert.Contains(FirebaseCrashlytics.Instance.Recorded.Skip(recorded), t => t.Message.StartsWith("##Background-Serv## CategoryCacheError"));
            var status = Assert.Single(heard.Heard, i => i.Action == "BackgroundStatus");
            // The default true in GetBooleanExtra makes a missing FlagExtra fail the check, so the
            // status must carry false and no secondary text.
            Assert.False(status.GetBooleanExtra(BroadcastIntents.FlagExtra, true));
            Assert.Null(status.GetStringExtra(BroadcastIntents.SecondaryExtra));
            var version = Assert.Single(heard.Heard, i => i.Action == BroadcastIntents.CheckForUpdatesResultAction);
            Assert.False(version.GetBooleanExtra(BroadcastIntents.FlagExtra, true));
            // No dialog is left open after start-up.
            Assert.Null(AndroidHost.CurrentDialog);
        }

        [Fact]
        public void BackgroundErrorKeptForTheScreenIsShownByMainActivity()
        {
            var main = App.Main();
            var status = new Intent("BackgroundStatus");
            // The status intent carries a pending kind and a secondary text, and MainActivity must
            // put that text on screen.
            status.PutExtra(BroadcastIntents.PendingExtra, "Connection");
            status.PutExtra(BroadcastIntents.SecondaryExtra, "The server could not be reached.");
            AndroidHost.Act(() => LocalBroadcastManager.GetInstance(main).SendBroadcast(status));
            Assert.Contains("The server could not be reached.", AndroidHost.DumpScreen());
        }

        [Fact]
        public void NewMessagePushShowsANotificationAndReachesTheRegisteredScreen()
        {
            App.Main();
            var probe = new PushProbe();
            PushHandler.Register(probe);
            try
            {
                // Message type "2" with thread 42 and item 70. TimeStamp is read as local time and
                // becomes the notification's When.
                var data = new Dictionary<string, string>
                {
                    ["messageType"] = "2", ["Title"] = "Anna", ["Body"] = "Is it still for sale?",
                    ["TimeStamp"] = "2026-12-13 10:00:00", ["Message_ThreadID"] = "42", ["ItemID"] = "70",
                };
                AndroidHost.Act(() => new MPFirebaseMessagingService().OnMessageReceived(new RemoteMessage(data)));

                var shown = NotificationManager.Posted.Single();
                Assert.Equal("Anna", shown.Extras.GetString(Notification.ExtraTitle));
                Assert.Equal("Is it still for sale?", shown.Extras.GetString(Notification.ExtraText));
                // When is in Unix milliseconds, so it is converted back to local time to compare
                // with the push's TimeStamp.
                Assert.Equal(new DateTime(2026, 12, 13, 10, 0, 0, DateTimeKind.Local), DateTimeOffset.FromUnixTimeMilliseconds(shown.When).LocalDateTime);
                // The registered screen receives the parsed thread id 42.
                Assert.Equal(42, Assert.Single(probe.Messages).Message_ThreadID);

                // An image address that is not a web address still shows the text.
                data["ImageUrl"] = "n/a";
                data["Body"] = "Sold?";
                AndroidHost.Act(() => new MPFirebaseMessagingService().OnMessageReceived(new RemoteMessage(data)));
                // Posted.Single still finds one notification after the second push, so the second
                // push replaced the first rather than adding another.
                Assert.Equal("Sold?", NotificationManager.Posted.Single().Extras.GetString(Notification.ExtraText));

                // Tapped, it opens the chat on the push's thread.
                AndroidHost.Act(() => Application.Context.StartActivity(shown.ContentIntent.Intent));
                var chat = Assert.IsType<ChatActivity>(AndroidHost.CurrentActivity);
                // The chat intent carries thread 42, ad 70 and fromnotification true, all taken
                // from the push.
                Assert.Equal((42L, 70L, true), (chat.Intent.GetLongExtra("threadid", 0), chat.Intent.GetLongExtra("adid", 0), chat.Intent.GetBooleanExtra("fromnotification", false)));
            }
            finally
            {
                // Unregistering in finally keeps the probe from receiving pushes in later tests,
                // even when an assert fails.
                PushHandler.Unregister(probe);
            }
        }

        [Fact]
        public void NewTokenIsSavedUpToTheHiddenPreferenceKey()
        {
            App.Main();
            int before = AndroidHost.Exceptions.Count;
            AndroidHost.Act(() => new MPFirebaseMessagingService().OnNewToken("device-token"));
            // Saving the token raises exactly one exception, checked with App.AssertHiddenString.
            App.AssertHiddenString(AndroidHost.Exceptions.Skip(before).Single());
            var screen = AndroidHost.DumpScreen();
            Assert.Contains("MPFirebaseMessagingService.OnNewToken", screen);
            Assert.Contains("NotificationUtils.SavePushTokenInPrefs", screen);
            Assert.Contains("LocalCache.SetFirebaseId", screen);
        }

        [Fact]
        public void ThreadMovedToTopKeepsTheSelectionOnItsRowAndRemovalMovesItUp()
        {
            AndroidHost.Reset();
            AndroidHost.AppAssembly = typeof(MainApp).Assembly;
            var screen = AndroidHost.Launch<ListProbeActivity>();
            var adapter = new ThreadItemsAdapter(screen.List);
            AndroidHost.Act(() =>
            {
                screen.List.SetAdapter(adapter);
                // Threads 1 to 4 are set, and the later checks expect thread 2, at position 1, to
                // be the selected row.
                adapter.SetItems(Enumerable.Range(1, 4).Select(n => new ThreadItemInfo { ID = n, Title = "Thread " + n }).ToList(), 1);
                adapter.SetHighlightEnabled(true);
            });
            Assert.Equal("Thread 2", ((RVThreadsAdapterViewHolder)screen.List.FindViewHolderForAdapterPosition(1)).Title.Text);

            // Moving position 3 (thread 4) to the top shifts thread 2 from position 1 to 2, and
            // the selection moves with it.
            AndroidHost.Act(() => adapter.MoveToTop(3));
            Assert.Equal(2, adapter.GetSelectedPosition());
            Assert.Equal(2, adapter.GetItem(adapter.GetSelectedPosition()).ID);
            Assert.True(screen.List.FindViewHolderForAdapterPosition(2).ItemView.Selected);

            // Removing the top row moves thread 2 back up to position 1, still selected.
            AndroidHost.Act(() => adapter.RemoveItem(0));
            Assert.Equal(2, adapter.GetItem(adapter.GetSelectedPosition()).ID);
            // Setting -1 clears the selection, and no step of the test may raise an exception.
            AndroidHost.Act(() => adapter.SetSelectedPosition(-1));
            Assert.Empty(AndroidHost.Exceptions);
        }
    }
}
