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

namespace mp
{
	#region RVMessagesAdapterViewHolder
	public class RVMessagesAdapterViewHolder : RecyclerView.ViewHolder
	{
		public TextView tvMessage { get; set; }
        public TextView tvTime { get; set; }
        public TextView tvName { get; set; }
        public ImageView ivImage { get; set; }
        public ProgressBar Progress { get; set; }
        public ImageView ReadIndicator { get; set; }

        public RVMessagesAdapterViewHolder(View itemView) : base(itemView)
		{
            tvMessage = itemView.FindViewById<TextView>(2131296750);
            tvTime = itemView.FindViewById<TextView>(2131296754);
            tvName = itemView.FindViewById<TextView>(2131296751);
            ivImage = itemView.FindViewById<ImageView>(2131296749);
            Progress = itemView.FindViewById<ProgressBar>(2131296752);
            ReadIndicator = itemView.FindViewById<ImageView>(2131296753);
        }
	}
	#endregion
}

internal partial class RVMessagesAdapter : RecyclerView.Adapter
{
	private const int VIEW_TYPE_SENT = 1;
	private const int VIEW_TYPE_RECEIVED = 2;

    /// <summary>
    /// The layout resource id doubles as the view type, so creation can inflate straight from it.
    /// </summary>
    public override int GetItemViewType(int position)
    {
        if (MessageKind.WasSentByLoggedInUser(Messages[position]))
        {
            return Resource.Layout.rvmessages_row;
        } else
        {
            return Resource.Layout.rvmessages_row_received;
        }
    }

    public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
	{
		// Routes to the payload overload with an empty list so one bind path handles both calls.
		OnBindViewHolder(holder, position, new List<Java.Lang.Object>());
	}

	public override int ItemCount => Messages.Count;
}
