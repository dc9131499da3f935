/*
 * Holds one item row's views, keeps a watched flag mirrored by two watch icons, and turns taps on
 * the row, its selection box and its icons into calls to the callbacks passed to the constructor.
 * The constructor looks up every view by id and subscribes a nested handler object, which keeps
 * the callbacks and this holder, to the views' events. Each report carries AdapterPosition read at
 * tap time. A tap on either watch icon goes through DispatchClickEvent, which flips the watched
 * state before reporting it.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Util;

using AndroidX.RecyclerView.Widget;

namespace mp
{
	public partial class RVItemsAdapterViewHolder : RecyclerView.ViewHolder
	{
		public bool IsAdvert { get; set; }

		public bool IsFooter { get; set; }

		public TextView Title { get; set; }

		public TextView Desc { get; set; }

		public TextView Price { get; set; }

		public TextView PriceSuffix { get; set; }

		public ImageView Image { get; set; }

		public ImageView WatchIcon { get; set; }

		public ImageView WatchIconOn { get; set; }

		public CheckBox SelectionBox { get; set; }

		public ViewGroup ItemSpecsContainer { get; set; }

		public ViewGroup ItemSpecsContainer2 { get; set; }

		/// <summary>
		/// The watched state that DispatchClickEvent reports. SetWatched and AnimateSelection keep
		/// it in step with the two icons, and it changes even when the icons are missing.
		/// </summary>
		public bool IsWatched { get; set; }

		public TextView TopBanner { get; set; }

		public TextView StatusOK { get; set; }

		public TextView StatusNeutral { get; set; }

		public TextView StatusWarning { get; set; }

		public View BuyNowBanner { get; set; }

		public TextView ImageLabel { get; set; }

		/// <summary>
		/// Runs as the end action of the pulse in AnimateSelection, returning the icon to normal
		/// size.
		/// </summary>
		private class ScaleResetRunnable : Java.Lang.Object, Java.Lang.IRunnable
		{
			private ImageView _view;

			public ScaleResetRunnable(ImageView v)
			{
				_view = v;
			}

			public void Run()
			{
				_view.Animate().ScaleX(1.0f).ScaleY(1.0f).SetDuration(50).Start();
			}
		}

		/// <summary>
		/// Keeps the callbacks and the owning holder so that the view events subscribed in the
		/// constructor can reach them. The constructor makes one instance per holder.
		/// </summary>
		private sealed class ItemClickHandlers
		{
			public RVItemsAdapterViewHolder owner;
			public System.Action<RVSelectEventArgs> onSelect;
			public System.Action<RVClickEventArgs> onClick;
			public System.Action<RVClickEventArgs> onLongClick;
			public System.Action<RVSelectEventArgs> onSelectRow;

			internal void OnCheckClicked(object sender, EventArgs e)
			{
				// While the selection box shows, a tap anywhere on the row toggles the box and
				// reports its new state through onSelect instead of a click.
				if (owner.SelectionBox != null && owner.SelectionBox.Visibility == ViewStates.Visible)
				{
					owner.SelectionBox.Checked = !owner.SelectionBox.Checked;
					onSelect(new RVSelectEventArgs
					{
						View = (View)sender,
						Position = owner.AdapterPosition,
						Selected = owner.SelectionBox.Checked
					});
					return;
				}

				onClick(new RVClickEventArgs
				{
					View = (View)sender,
					Position = owner.AdapterPosition
				});
			}

			internal void OnRowLongClicked(object sender, View.LongClickEventArgs e)
			{
				onLongClick(new RVClickEventArgs
				{
					View = owner.ItemView,
					Position = owner.AdapterPosition
				});
			}

			internal void OnRowClicked(object sender, EventArgs e)
			{
				owner.DispatchClickEvent(owner.ItemView, onSelectRow);
			}

			internal void OnRowSelected(object sender, EventArgs e)
			{
				owner.DispatchClickEvent(owner.ItemView, onSelectRow);
			}

			internal void OnCheckChanged(object sender, EventArgs e)
			{
				// AdapterPosition is -1 once the holder is no longer bound to a row, so a tap then
				// reports nothing.
				if (owner.AdapterPosition > -1)
				{
					onSelect(new RVSelectEventArgs
					{
						View = (View)sender,
						Position = owner.AdapterPosition,
						Selected = owner.SelectionBox.Checked
					});
				}
			}
		}

		/// <summary>
		/// AnimateSelection runs first, so Selected carries the state after the toggle. An
		/// unwatched row turns watched and reports true; a watched one turns unwatched and reports
		/// false.
		/// </summary>
		private void DispatchClickEvent(object sender, System.Action<RVSelectEventArgs> clickListener)
		{
			AnimateSelection();

			clickListener((new RVSelectEventArgs
			{
				View = (View)sender,
				Position = AdapterPosition,
				Selected = IsWatched
			}));
		}

		public void SetWatched(int state)
		{
			// Only 1 means watched. 0 shows the plain icon, and any other value hides both icons.
			IsWatched = state == 1;

			if (WatchIcon != null && WatchIconOn != null)
			{
				WatchIconOn.ScaleX = 1.0f;
				WatchIcon.Visibility = state == 0 ? ViewStates.Visible : ViewStates.Gone;
				WatchIconOn.Visibility = state == 1 ? ViewStates.Visible : ViewStates.Gone;
			}
		}

		private void AnimateSelection()
		{
			// Turning the state off goes through SetWatched(0), with no animation.
			if (IsWatched)
			{
				SetWatched(0);
				return;
			}

			IsWatched = true;

			if (WatchIcon != null && WatchIconOn != null)
			{
				WatchIconOn.Visibility = ViewStates.Visible;
				WatchIcon.Visibility = ViewStates.Gone;
				// Grows the on icon to 1.25 times its size over 50 ms, then ScaleResetRunnable
				// shrinks it back.
				WatchIconOn.Animate().
					ScaleX(1.25f).
					ScaleY(1.25f).
					SetDuration(50).
					WithEndAction(new ScaleResetRunnable(WatchIconOn)).
					Start();
			}
		}

		/// <summary>
		/// Finds the row's views (a footer or advert row lacks most of them) and hooks the row, the
		/// watch icons and the selection box to the callbacks.
		/// </summary>
		public RVItemsAdapterViewHolder(View itemView, System.Action<RVSelectEventArgs> onSelect, System.Action<RVClickEventArgs> onClick, System.Action<RVClickEventArgs> onLongClick, System.Action<RVSelectEventArgs> onSelectRow) : base(itemView)
		{
			Title = itemView.FindViewById<TextView>(Resource.Id.txtTitle);
			Desc = itemView.FindViewById<TextView>(Resource.Id.desc);
			Price = itemView.FindViewById<TextView>(Resource.Id.price);
			PriceSuffix = itemView.FindViewById<TextView>(Resource.Id.price_suffix);
			Image = itemView.FindViewById<ImageView>(Resource.Id.image);
			WatchIcon = itemView.FindViewById<ImageView>(Resource.Id.watch_icon);
			WatchIconOn = itemView.FindViewById<ImageView>(Resource.Id.watch_icon_on);
			SelectionBox = itemView.FindViewById<CheckBox>(Resource.Id.selection_box);
			ItemSpecsContainer = itemView.FindViewById<ViewGroup>(Resource.Id.item_specs);
			ItemSpecsContainer2 = itemView.FindViewById<ViewGroup>(Resource.Id.item_specs2);
			TopBanner = itemView.FindViewById<TextView>(Resource.Id.top_banner);
			StatusOK = itemView.FindViewById<TextView>(Resource.Id.status_ok);
			StatusNeutral = itemView.FindViewById<TextView>(Resource.Id.status_neutral);
			StatusWarning = itemView.FindViewById<TextView>(Resource.Id.status_warning);
			BuyNowBanner = itemView.FindViewById(Resource.Id.buy_now_banner);
			ImageLabel = itemView.FindViewById<TextView>(Resource.Id.image_text);

			// The event subscriptions below keep this object reachable for as long as the views
			// hold them.
			var handlers = new ItemClickHandlers { owner = this, onSelect = onSelect, onClick = onClick, onLongClick = onLongClick, onSelectRow = onSelectRow };
			itemView.Click += handlers.OnCheckClicked;
			itemView.LongClick += handlers.OnRowLongClicked;
			// The box's own tap has already flipped it, so it only reports.
			if (SelectionBox != null)
				SelectionBox.Click += handlers.OnCheckChanged;
			// OnRowClicked and OnRowSelected do the same thing, so a tap on either icon flips the
			// watched state and reports it through onSelectRow.
			if (WatchIcon != null)
				WatchIcon.Click += handlers.OnRowClicked;
			if (WatchIconOn != null)
				WatchIconOn.Click += handlers.OnRowSelected;
		}
	}
}
