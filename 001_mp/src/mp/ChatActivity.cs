using System;
using System.Linq;
using System.Net;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using mp.Activities;
using mp.Core.ViewModels;
using mp.Libs;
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

		public static Intent NewInstance(Activity activity, long threadId, long adId, long userId, bool loadLastThread, bool fromNotification)
		{
			var intent = new Intent(activity, typeof(ChatActivity));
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

		/// <summary>
		/// The first page of threads. Then the thread given is shown; with loadLastThread, the latest
		/// one with the user about the listing; else the row the load selected.
		/// </summary>
		async void LoadThreads(bool loadLastThread)
		{
			await threads.LoadThreads(AuthorizationProvider.Get(this), this, CancellationToken.None);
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
			thread.Comments.AddRange(data.Comments.Select(c => new CommentModel { ID = c.ID, Username = c.Sender, Message = c.Comment, Time = c.TimeStamp, ImageUrl = c.AvatarUrl, IsMyMessage = c.IsMyMessage, IsRead = c.IsRead, UID = c.UID }));
			var lastRead = thread.Comments.LastOrDefault(c => c.IsMyMessage && c.IsRead);
			if (lastRead != null)
				lastRead.IsLastReadMsg = true;
			thread.Ready = true;
			messagesAdapter.NotifyDataSetChanged();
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
	}
}
