/*
 * Holds one thread row's views for ThreadItemsAdapter and turns the row's click and long click
 * into RVThreadsAdapterClickEventArgs passed to the adapter's callbacks. The adapter's bind fills
 * the views through these properties. For the footer, a bare progress bar, every lookup returns
 * null, and the adapter sets IsFooter so that bind skips them. Position comes from AdapterPosition
 * at tap time, so it follows moves and inserts made after binding. It is -1 while the row is not
 * bound.
 */
using RalmeMex;

using System;

using Android.Graphics;
using Android.Views;
using Android.Widget;

using AndroidX.RecyclerView.Widget;

using Uri = Android.Net.Uri;

namespace mp
{
	public partial class RVThreadsAdapterViewHolder : RecyclerView.ViewHolder
	{
		/// <summary>
		/// These back the public properties. Each is null when the row's layout lacks that id.
		/// </summary>
		private ImageView _imgIcon;
		private TextView _lblTitle;
		private TextView _lblMsg;
		private TextView _lblTime;
		private TextView _lblFromTo;
		private TextView _lblUnread;
		private bool _isFooter;

		public ImageView Image { get { return _imgIcon; } set { _imgIcon = value; } }
		public TextView Title { get { return _lblTitle; } set { _lblTitle = value; } }
		public TextView Message { get { return _lblMsg; } set { _lblMsg = value; } }
		public TextView Time { get { return _lblTime; } set { _lblTime = value; } }
		public TextView FromTo { get { return _lblFromTo; } set { _lblFromTo = value; } }
		public TextView Unread { get { return _lblUnread; } set { _lblUnread = value; } }
		public bool IsFooter { get { return _isFooter; } set { _isFooter = value; } }

		/// <summary>
		/// Keeps the callbacks, the row and the holder together for the event subscriptions. Each
		/// report names the whole row as its view, not the event's sender.
		/// </summary>
		private sealed class ThreadClickHandlers
		{
			public Action<RVThreadsAdapterClickEventArgs> onClick;
			public View view;
			public RVThreadsAdapterViewHolder holder;
			public Action<RVThreadsAdapterClickEventArgs> onLongClick;

			internal void OnClick(object sender, EventArgs e)
			{
				onClick(new RVThreadsAdapterClickEventArgs { View = view, Position = holder.AdapterPosition });
			}

			internal void OnLongClick(object sender, View.LongClickEventArgs e)
			{
				onLongClick(new RVThreadsAdapterClickEventArgs { View = view, Position = holder.AdapterPosition });
			}
		}

		/// <summary>
		/// Finds the row's views (the footer row has none of them) and hooks the row's click and
		/// long click to the callbacks.
		/// </summary>
		public RVThreadsAdapterViewHolder(View itemView, Action<RVThreadsAdapterClickEventArgs> clickListener, Action<RVThreadsAdapterClickEventArgs> longClickListener) : base(itemView)
		{
			Image = itemView.FindViewById<ImageView>(Resource.Id.image);
			Title = itemView.FindViewById<TextView>(Resource.Id.txtTitle);
			Message = itemView.FindViewById<TextView>(Resource.Id.tvMessage);
			Time = itemView.FindViewById<TextView>(Resource.Id.tvTime);
			FromTo = itemView.FindViewById<TextView>(Resource.Id.from_to);
			Unread = itemView.FindViewById<TextView>(Resource.Id.unread);

			var handlers = new ThreadClickHandlers { onClick = clickListener, onLongClick = longClickListener, view = itemView, holder = this };
			itemView.Click += handlers.OnClick;
			itemView.LongClick += handlers.OnLongClick;
		}
	}
}
