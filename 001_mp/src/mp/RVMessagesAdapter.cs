/*
 * Chat message list adapter that binds CommentModel items to sent or received row layouts.
 * GetItemViewType returns a layout resource id, and OnCreateViewHolder inflates that id directly,
 * so the view type and the layout are the same value. Both layouts must contain every view the
 * holder looks up. The adapter works on the caller's Messages list, and every bind fills all
 * fields of the row.
 */
using System;
using System.Collections.Generic;
using AndroidX.RecyclerView.Widget;
using Android.Views;
using Android.Widget;
using Android.Runtime;
using Android.Content;
using Bumptech.Glide;
using Bumptech.Glide.Load.Engine;
using Bumptech.Glide.Request;
using mp;
using mp.Core.ViewModels;

namespace mp
{
	#region RVMessagesAdapterViewHolder
	public class RVMessagesAdapterViewHolder : RecyclerView.ViewHolder
	{
		/// <summary>
		/// Views are looked up once per holder, so binds don't search the layout again.
		/// </summary>
		public TextView tvMessage { get; set; }
        public TextView tvTime { get; set; }
        public TextView tvName { get; set; }
        public ImageView ivImage { get; set; }
        public ProgressBar Progress { get; set; }
        public ImageView ReadIndicator { get; set; }

        public RVMessagesAdapterViewHolder(View itemView) : base(itemView)
		{
            tvMessage = itemView.FindViewById<TextView>(Resource.Id.tvMessage);
            tvTime = itemView.FindViewById<TextView>(Resource.Id.tvTime);
            tvName = itemView.FindViewById<TextView>(Resource.Id.tvName);
            ivImage = itemView.FindViewById<ImageView>(Resource.Id.ivImage);
            Progress = itemView.FindViewById<ProgressBar>(Resource.Id.Progress);
            ReadIndicator = itemView.FindViewById<ImageView>(Resource.Id.ReadIndicator);
        }
	}
	#endregion
}

internal partial class RVMessagesAdapter : RecyclerView.Adapter
{
	private const int VIEW_TYPE_SENT = 1;
	private const int VIEW_TYPE_RECEIVED = 2;

    public override int GetItemViewType(int position)
    {
        // Your own messages use rvmessages_row and all others use rvmessages_row_received.
        // Returning the layout id keeps the two kinds from being recycled into each other.
        if (Messages[position].IsMyMessage)
        {
            return Resource.Layout.rvmessages_row;
        } else
        {
            return Resource.Layout.rvmessages_row_received;
        }
    }

    public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
	{
		// Goes through the payload overload with an empty list. Payloads are ignored there, so
		// both paths do a full bind.
		OnBindViewHolder(holder, position, new List<Java.Lang.Object>());
	}

	public override int ItemCount => Messages.Count;

	/// <summary>
	/// The list given is the adapter's, so messages the caller adds show once it notifies.
	/// </summary>
	public List<CommentModel> Messages { get; private set; }

	public RVMessagesAdapter(List<CommentModel> messages)
	{
		Messages = messages;
	}

	public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
	{
		return new RVMessagesAdapterViewHolder(LayoutInflater.From(parent.Context).Inflate(viewType, parent, false));
	}

	/// <summary>
	/// Every bind fills the whole row. The progress shows while the message is being sent, and
	/// the read mark on the last message the other side has read.
	/// </summary>
	public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position, IList<Java.Lang.Object> payloads)
	{
		var vh = holder as RVMessagesAdapterViewHolder;
		CommentModel message = Messages[position];

		vh.tvMessage.Text = message.Message;
		vh.tvTime.Text = message.Time;
		vh.tvName.Text = message.Username;
		// Each visibility is set in both directions, so a recycled row doesn't keep the progress
		// bar or read mark of the message it showed before.
		vh.Progress.Visibility = message.Pending ? ViewStates.Visible : ViewStates.Gone;
		vh.ReadIndicator.Visibility = message.IsLastReadMsg ? ViewStates.Visible : ViewStates.Gone;
		// The image is loaded on every bind, even when ImageUrl is unchanged.
		Glide.With(holder.ItemView.Context).Load(message.ImageUrl).Into(vh.ivImage);
	}
}
