using System;
using System.Linq;
using System.Net;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.LocalBroadcastManager.Content;
using AndroidX.RecyclerView.Widget;
using mp.Activities;
using mp.Core.Models;
using mp.Core.ViewModels;
using mp.Libs;
using mp.Services;
using ObbeRex.Models;
using RalmeMex;

namespace mp
{
	/// <summary>
	/// The chat about a listing: an existing thread, or a new one with the listing's seller. The
	/// user's threads are listed beside the messages of the thread shown.
	/// </summary>
	[Activity(Label = "@string/app_name")]
	public class ChatActivity : BaseActivity, IThreadListCallbacks, IPushCallbacks
	{
		const string ExtraThreadId = "threadid";
		const string ExtraAdId = "adid";
		const string ExtraUserId = "userid";
		const string ExtraLoadLastThread = "loadlastthread";
		const string ExtraFromNotification = "fromnotification";

		public static Intent NewInstance(Context context, long threadId, long adId, long userId, bool loadLastThread, bool fromNotification)
		{
			var intent = new Intent(context, typeof(ChatActivity));
			intent.PutExtra(ExtraThreadId, threadId);
			intent.PutExtra(ExtraAdId, adId);
			intent.PutExtra(ExtraUserId, userId);
			intent.PutExtra(ExtraLoadLastThread, loadLastThread);
			intent.PutExtra(ExtraFromNotification, fromNotification);
			return intent;
		}

		readonly ThreadsViewModel threads = new ThreadsViewModel();
		readonly ThreadViewModel thread = new ThreadViewModel();
		RecyclerView threadsList;
		ThreadItemsAdapter threadsAdapter;
		RVMessagesAdapter messagesAdapter;
		EditText messageText;
		SendingReceiver sendingReceiver;
		string token;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			SetContentView(Resource.Layout.activity_chat);
			threadsList = FindViewById<RecyclerView>(Resource.Id.threads_list);
			threadsAdapter = new ThreadItemsAdapter(threadsList);
			threadsAdapter.SetHighlightEnabled(true);
			threadsAdapter.ItemClick += (sender, e) =>
			{
				var row = threadsAdapter.GetItem(e.Position);
				ShowThread(row.ID, RecipientOf(row), row.ItemID, false, false);
			};
			threadsList.SetAdapter(threadsAdapter);
			messagesAdapter = new RVMessagesAdapter(thread.Comments);
			FindViewById<RecyclerView>(Resource.Id.messages_list).SetAdapter(messagesAdapter);
			messageText = FindViewById<EditText>(Resource.Id.editTextMessage);
			FindViewById<Button>(Resource.Id.buttonSend).Click += Send_Click;

			// The service tells how each message sent went.
			sendingReceiver = new SendingReceiver(this);
			LocalBroadcastManager.GetInstance(this).RegisterReceiver(sendingReceiver, new IntentFilter(BroadcastIntents.MessageSendingAction));

			// A chat about a listing starts a thread: the listing's row goes on top of the threads.
			thread.ThreadID = Intent.GetLongExtra(ExtraThreadId, -1);
			threads.ItemID = Intent.GetLongExtra(ExtraAdId, -1);
			threads.AgentID = Intent.GetLongExtra(ExtraUserId, -1);
			threads.StartingThread = threads.ItemID > 0;
			threads.InitPending();
			LoadThreads(Intent.GetBooleanExtra(ExtraLoadLastThread, false));
		}

		protected override void OnResume()
		{
			base.OnResume();
			PushHandler.Register(this);
		}

		protected override void OnPause()
		{
			PushHandler.Unregister(this);
			base.OnPause();
		}

		protected override void OnDestroy()
		{
			LocalBroadcastManager.GetInstance(this).UnregisterReceiver(sendingReceiver);
			base.OnDestroy();
		}

		/// <summary>
		/// A tapped notification finds the chat open: it shows the notification's thread.
		/// </summary>
		protected override void OnNewIntent(Intent intent)
		{
			base.OnNewIntent(intent);
			ShowThread(intent.GetLongExtra(ExtraThreadId, -1), -1, intent.GetLongExtra(ExtraAdId, -1), false, false);
		}

		/// <summary>
		/// The first page of threads. Then the thread given is shown; with loadLastThread, the latest
		/// one with the user about the listing; else the row the load selected. The user's token is
		/// kept for the messages sent from here.
		/// </summary>
		async void LoadThreads(bool loadLastThread)
		{
			token = AuthorizationProvider.Get(this);
			await threads.LoadThreads(token, this, CancellationToken.None);
			var rows = threads.Threads;
			int shown = thread.ThreadID > 0 ? rows.FindIndex(t => t.ID == thread.ThreadID) : threads.SelectedIndex;
			int last = rows.FindIndex(t => t.ID > 0 && t.ItemID == threads.ItemID && RecipientOf(t) == threads.AgentID);
			if (loadLastThread && last >= 0)
				shown = last;
			if (shown >= rows.Count)
				shown = -1;
			threadsAdapter.SetItems(rows, shown);

			if (shown >= 0)
				ShowThread(rows[shown].ID, RecipientOf(rows[shown]), rows[shown].ItemID, false, false);
			else if (thread.ThreadID > 0)
				ShowThread(thread.ThreadID, -1, -1, false, false);
		}

		/// <summary>
		/// The other side of a thread; on the listing's row of a new thread, the contact asked for,
		/// if any.
		/// </summary>
		long RecipientOf(ThreadItemInfo row)
		{
			if (row.ID == 0 && threads.AgentID > 0)
				return threads.AgentID;
			return row.YourID == row.AskerID ? row.ResponderID : row.AskerID;
		}

		/// <summary>
		/// Both lists show side by side here, so a thread asked for only in a split view shows too;
		/// closeThreads hides the thread list. A thread not yet on the server has no messages to load.
		/// </summary>
		public void ShowThread(long ThreadID, long recipientID, long itemID, bool closeThreads, bool ifSplitOnly)
		{
			thread.ThreadID = ThreadID;
			thread.RecipientID = recipientID;
			thread.ItemID = itemID;
			thread.Ready = false;
			thread.Comments.Clear();
			messagesAdapter.NotifyDataSetChanged();
			threadsAdapter.SetSelectedPosition(threadsAdapter.IndexOfThread(ThreadID));
			if (closeThreads)
				threadsList.Visibility = ViewStates.Gone;
			if (ThreadID > 0)
				LoadThread(ThreadID);
		}

		/// <summary>
		/// The messages of a thread, of any date (-1 as the threads' FromDt). The read mark goes on
		/// the last of the user's messages that the other side has read.
		/// </summary>
		async void LoadThread(long threadId)
		{
			var client = ServiceLocator.Store.FetchByName(AuthorizationProvider.Get(this), 0, this, CancellationToken.None);
			var (status, data) = await client.GetThreadData(threadId, -1, -1);
			if (status != HttpStatusCode.OK || data == null || threadId != thread.ThreadID)
				return;

			thread.MiniItem = data.Item;
			thread.Comments.AddRange(data.Comments.Select(ToComment));
			var lastRead = thread.Comments.LastOrDefault(c => c.IsMyMessage && c.IsRead);
			if (lastRead != null)
				lastRead.IsLastReadMsg = true;
			thread.Ready = true;
			messagesAdapter.NotifyDataSetChanged();
		}

		static CommentModel ToComment(CommentData c)
		{
			return new CommentModel { ID = c.ID, Username = c.Sender, Message = c.Comment, Time = c.TimeStamp, ImageUrl = c.AvatarUrl, IsMyMessage = c.IsMyMessage, IsRead = c.IsRead, UID = c.UID };
		}

		/// <summary>
		/// The message shows at once as pending, and the service sends it: in the thread shown, or,
		/// on the listing's row of a new thread, as the first message to its recipient.
		/// </summary>
		void Send_Click(object sender, EventArgs e)
		{
			var request = new SendMessageRequest { ThreadID = thread.ThreadID, ItemID = thread.ItemID, RecipientID = thread.RecipientID, Message = messageText.Text, Submitted = DateTime.UtcNow, UID = Guid.NewGuid() };
			thread.Comments.Add(new CommentModel { ID = Constants.PENDING, Message = request.Message, IsMyMessage = true, Pending = true, UID = request.UID });
			messagesAdapter.NotifyItemInserted(thread.Comments.Count - 1);
			messageText.Text = "";
			var action = thread.ThreadID > 0 ? BackgroundService.Actions.SendMessage : BackgroundService.Actions.CreateListing;
			StartService(BackgroundService.NewIntent(this, action, token, request));
		}

		/// <summary>
		/// The message sent takes the place of its pending text; one that failed stays, marked.
		/// </summary>
		void MessageSent(Intent intent)
		{
			BroadcastIntents.ReadCommentExtras(intent, out int status, out long listingId, out Guid uid, out CommentData comment);
			int p = thread.Comments.FindIndex(c => c.Pending && c.UID == uid);
			if (p < 0)
				return;

			if (status == (int)HttpStatusCode.OK && comment != null)
			{
				thread.Comments[p] = ToComment(comment);
			}
			else
			{
				thread.Comments[p].Pending = false;
				thread.Comments[p].Error = true;
			}
			messagesAdapter.NotifyItemChanged(p);
		}

		/// <summary>
		/// A new message moves its thread to the top, unread, with the message as its last one; in
		/// the thread shown it is added below the others.
		/// </summary>
		public void Push_NewMessage(MessagePushData data)
		{
			int p = threadsAdapter.IndexOfThread(data.Message_ThreadID);
			if (p >= 0)
			{
				var row = threadsAdapter.GetItem(p);
				row.Message = data.Message_Text;
				row.Time = data.TimeStamp;
				row.IsRead = false;
				threadsAdapter.UpdateItem(p, row);
				threadsAdapter.MoveToTop(p);
			}

			if (data.Message_ThreadID == thread.ThreadID)
			{
				thread.Comments.Add(new CommentModel { ID = data.Message_ID, Username = data.Message_Sender, Message = data.Message_Text, Time = data.TimeStamp, ImageUrl = data.Message_SenderIconUrl, IsMyMessage = data.Message_NotifyingSender, UID = data.ObjectUID });
				messagesAdapter.NotifyItemInserted(thread.Comments.Count - 1);
			}
		}

		/// <summary>
		/// In the thread shown, the read mark moves to the message the other side read last.
		/// </summary>
		public void Push_MessageRead(MessageReadPushData data)
		{
			if (data.ThreadID != thread.ThreadID)
				return;

			foreach (var comment in thread.Comments)
				comment.IsLastReadMsg = comment.ID == data.LastMsgReadID;
			messagesAdapter.NotifyDataSetChanged();
		}

		class SendingReceiver : BroadcastReceiver
		{
			readonly ChatActivity owner;

			public SendingReceiver(ChatActivity owner) => this.owner = owner;

			public override void OnReceive(Context context, Intent intent) => owner.MessageSent(intent);
		}
	}
}
