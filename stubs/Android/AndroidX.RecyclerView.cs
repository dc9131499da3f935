// Stand-in for AndroidX RecyclerView. Setting an adapter, and each Notify* call, asks for a layout pass
// on the looper's next turn (as Android lays out on the next frame). The pass applies the changes so far:
// it creates (OnCreateViewHolder) and binds (OnBindViewHolder) a view holder for every item that has none,
// rebinds the changed ones (with their payloads), drops the removed ones, and keeps the item views as the
// RecyclerView's children in adapter order; after NotifyDataSetChanged every item is rebound, a holder
// kept where its view type is unchanged. Nothing is drawn: every item counts as visible, the
// first visible one being where ScrollToPosition put the list. ScrollToPosition tells the scroll
// listeners OnScrolled(0, 0) after the pass.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace AndroidX.RecyclerView.Widget
{
	public class RecyclerView : ViewGroup
	{
		public const int NoPosition = -1;

		readonly List<ViewHolder> holders = new List<ViewHolder>();
		readonly List<Update> pending = new List<Update>();
		readonly List<OnScrollListener> scrollListeners = new List<OnScrollListener>();
		Adapter adapter;
		LayoutManager layout;
		bool rebindAll;
		bool layoutPosted;
		bool scrolled;

		public RecyclerView(Context context) : base(context)
		{
		}

		// app:layoutManager names LinearLayoutManager (android:orientation) or GridLayoutManager (app:spanCount).
		public RecyclerView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			string name = attrs?.GetAttributeValue(HostResources.AppNs, "layoutManager");
			if (name == null)
				return;
			int orientation = attrs.GetAttributeValue(HostResources.AndroidNs, "orientation") == "horizontal" ? LinearLayoutManager.Horizontal : LinearLayoutManager.Vertical;
			SetLayoutManager(name.Substring(name.LastIndexOf('.') + 1) switch
			{
				"LinearLayoutManager" => new LinearLayoutManager(context, orientation, false),
				"GridLayoutManager" => new GridLayoutManager(context, attrs.GetAttributeIntValue(HostResources.AppNs, "spanCount", 1)) { Orientation = orientation },
				_ => throw new Java.Lang.IllegalStateException($"{attrs.PositionDescription}: Unable to find LayoutManager {name}"),
			});
		}

		public RecyclerView(Context context, IAttributeSet attrs, int defStyle) : this(context, attrs)
		{
		}

		protected RecyclerView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public Adapter GetAdapter() => adapter;

		public void SetAdapter(Adapter adapter)
		{
			this.adapter?.Observers.Remove(this);
			this.adapter = adapter;
			pending.Clear();
			rebindAll = false;
			DropAll();
			if (adapter != null)
			{
				adapter.Observers.Add(this);
				adapter.OnAttachedToRecyclerView(this);
				rebindAll = true;
				RequestItemsLayout();
			}
		}

		public LayoutManager GetLayoutManager() => layout;

		public void SetLayoutManager(LayoutManager layout)
		{
			if (this.layout != null)
				this.layout.Owner = null;
			this.layout = layout;
			if (layout != null)
				layout.Owner = this;
		}

		public void AddOnScrollListener(OnScrollListener listener) => scrollListeners.Add(listener);

		public void ScrollToPosition(int position)
		{
			if (layout != null)
				layout.ScrollToPosition(position);
			else
				Scrolled();
		}

		// The holder of the item at this position (null before the pass has made it).
		public ViewHolder FindViewHolderForAdapterPosition(int position) => position >= 0 && position < holders.Count ? holders[position] : null;

		public int GetChildLayoutPosition(View child) => holders.FindIndex(h => h.ItemView == child);

		internal int PositionOf(ViewHolder holder) => holders.IndexOf(holder);

		internal void Notify(Update update)
		{
			pending.Add(update);
			RequestItemsLayout();
		}

		internal void Scrolled()
		{
			scrolled = true;
			RequestItemsLayout();
		}

		void RequestItemsLayout()
		{
			if (layoutPosted)
				return;
			layoutPosted = true;
			new Handler(Looper.MainLooper).Post(LayOutItems);
		}

		void LayOutItems()
		{
			layoutPosted = false;
			var updates = pending.ToList();
			pending.Clear();
			var payloads = new Dictionary<ViewHolder, List<Java.Lang.Object>>();
			if (adapter != null)
			{
				bool all = rebindAll || updates.Any(u => u.Kind == UpdateKind.DataSetChanged) || !Apply(updates, payloads);
				rebindAll = false;
				if (all)
					RebindAll();
				else
					Bind(payloads);
				for (int position = 0; position < holders.Count; position++)
				{
					var view = holders[position].ItemView;
					if (IndexOfChild(view) != position)
						MoveChild(view, position);
				}
			}
			if (scrolled)
			{
				scrolled = false;
				foreach (var listener in scrollListeners.ToList())
					listener.OnScrolled(this, 0, 0);
			}
		}

		// The notified changes in order on the holders: inserted items get a null (made later), removed
		// ones go, changed ones collect their payloads. False when a change does not fit the list.
		bool Apply(List<Update> updates, Dictionary<ViewHolder, List<Java.Lang.Object>> changed)
		{
			foreach (var update in updates)
			{
				switch (update.Kind)
				{
					case UpdateKind.Inserted:
						if (update.Start < 0 || update.Start > holders.Count)
							return false;
						holders.InsertRange(update.Start, Enumerable.Repeat<ViewHolder>(null, update.Count));
						break;
					case UpdateKind.Removed:
						if (update.Start < 0 || update.Start + update.Count > holders.Count)
							return false;
						foreach (var holder in holders.GetRange(update.Start, update.Count))
						{
							if (holder != null)
							{
								Drop(holder);
								changed.Remove(holder);
							}
						}
						holders.RemoveRange(update.Start, update.Count);
						break;
					case UpdateKind.Moved:
						if (update.Start < 0 || update.Start >= holders.Count || update.To < 0 || update.To >= holders.Count)
							return false;
						var moving = holders[update.Start];
						holders.RemoveAt(update.Start);
						holders.Insert(update.To, moving);
						break;
					case UpdateKind.Changed:
						for (int position = Math.Max(0, update.Start); position < Math.Min(holders.Count, update.Start + update.Count); position++)
						{
							var holder = holders[position];
							if (holder == null)
								continue;
							if (!changed.TryGetValue(holder, out var payloads))
								changed[holder] = payloads = new List<Java.Lang.Object>();
							if (update.Payload == null || payloads.Contains(null))
								payloads.Add(null);
							else
								payloads.Add(update.Payload);
						}
						break;
				}
			}
			return holders.Count == adapter.ItemCount;
		}

		// Makes the inserted items and rebinds the changed ones (a change without a payload rebinds fully;
		// a new view type gets a new holder).
		void Bind(Dictionary<ViewHolder, List<Java.Lang.Object>> changed)
		{
			for (int position = 0; position < holders.Count; position++)
			{
				var holder = holders[position];
				if (holder == null)
				{
					Make(position);
					continue;
				}
				if (!changed.TryGetValue(holder, out var payloads))
					continue;
				var given = payloads.Contains(null) ? new List<Java.Lang.Object>() : payloads;
				if (holder.ItemViewType != adapter.GetItemViewType(position))
				{
					Drop(holder);
					holders[position] = null;
					Make(position);
					continue;
				}
				adapter.OnBindViewHolder(holder, position, given);
			}
		}

		void RebindAll()
		{
			int count = adapter.ItemCount;
			var old = holders.ToList();
			holders.Clear();
			holders.AddRange(Enumerable.Repeat<ViewHolder>(null, count));
			for (int position = 0; position < count; position++)
			{
				var holder = position < old.Count ? old[position] : null;
				if (holder != null && holder.ItemViewType == adapter.GetItemViewType(position))
				{
					old[position] = null;
					holders[position] = holder;
				}
			}
			foreach (var holder in old.Where(h => h != null))
				Drop(holder);
			for (int position = 0; position < count; position++)
			{
				if (holders[position] == null)
					Make(position);
				else
					adapter.OnBindViewHolder(holders[position], position, new List<Java.Lang.Object>());
			}
		}

		// Creates and binds the holder for this position, then puts its view in the list.
		ViewHolder Make(int position)
		{
			int viewType = adapter.GetItemViewType(position);
			var holder = adapter.OnCreateViewHolder(this, viewType) ?? throw new Java.Lang.IllegalStateException($"{adapter.GetType().Name}.OnCreateViewHolder gave no view holder");
			if (holder.ItemView.Parent != null)
				throw new Java.Lang.IllegalStateException("ViewHolder views must not be attached when created. Ensure that you are not passing 'true' to the attachToRoot parameter of LayoutInflater.inflate(..., boolean attachToRoot)");
			holder.ItemViewType = viewType;
			holder.Owner = this;
			holders[position] = holder;
			adapter.OnBindViewHolder(holder, position, new List<Java.Lang.Object>());
			AddView(holder.ItemView, Math.Min(position, ChildCount));
			adapter.OnViewAttachedToWindow(holder);
			return holder;
		}

		void Drop(ViewHolder holder)
		{
			RemoveView(holder.ItemView);
			holder.Owner = null;
			adapter?.OnViewRecycled(holder);
		}

		void DropAll()
		{
			foreach (var holder in holders.Where(h => h != null).ToList())
			{
				RemoveView(holder.ItemView);
				holder.Owner = null;
			}
			holders.Clear();
		}

		internal enum UpdateKind
		{
			DataSetChanged,
			Changed,
			Inserted,
			Removed,
			Moved,
		}

		internal struct Update
		{
			public UpdateKind Kind;
			public int Start;
			public int Count;
			public int To;
			public Java.Lang.Object Payload;
		}

		public abstract class Adapter : Java.Lang.Object
		{
			protected Adapter()
			{
			}

			protected Adapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
			{
			}

			internal List<RecyclerView> Observers { get; } = new List<RecyclerView>();

			public abstract int ItemCount { get; }

			public virtual int GetItemViewType(int position) => 0;

			// No stable ids unless the adapter gives them.
			public virtual long GetItemId(int position) => -1;

			public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);
			public abstract void OnBindViewHolder(ViewHolder holder, int position);

			// Payloads: what the NotifyItem*Changed calls gave; empty for a full bind.
			public virtual void OnBindViewHolder(ViewHolder holder, int position, IList<Java.Lang.Object> payloads) => OnBindViewHolder(holder, position);

			public virtual void OnAttachedToRecyclerView(RecyclerView recyclerView)
			{
			}

			// The holder's view has just been put in the list.
			public virtual void OnViewAttachedToWindow(Java.Lang.Object holder)
			{
			}

			// The holder's view has left the list.
			public virtual void OnViewRecycled(Java.Lang.Object holder)
			{
			}

			public void NotifyDataSetChanged() => Tell(new Update { Kind = UpdateKind.DataSetChanged });
			public void NotifyItemChanged(int position) => NotifyItemRangeChanged(position, 1, null);
			public void NotifyItemChanged(int position, Java.Lang.Object payload) => NotifyItemRangeChanged(position, 1, payload);
			public void NotifyItemRangeChanged(int positionStart, int itemCount) => NotifyItemRangeChanged(positionStart, itemCount, null);
			public void NotifyItemRangeChanged(int positionStart, int itemCount, Java.Lang.Object payload) => Tell(new Update { Kind = UpdateKind.Changed, Start = positionStart, Count = itemCount, Payload = payload });
			public void NotifyItemInserted(int position) => NotifyItemRangeInserted(position, 1);
			public void NotifyItemRangeInserted(int positionStart, int itemCount) => Tell(new Update { Kind = UpdateKind.Inserted, Start = positionStart, Count = itemCount });
			public void NotifyItemRemoved(int position) => Tell(new Update { Kind = UpdateKind.Removed, Start = position, Count = 1 });
			public void NotifyItemMoved(int fromPosition, int toPosition) => Tell(new Update { Kind = UpdateKind.Moved, Start = fromPosition, Count = 1, To = toPosition });

			void Tell(Update update)
			{
				foreach (var recyclerView in Observers.ToList())
					recyclerView.Notify(update);
			}
		}

		public abstract class ViewHolder : Java.Lang.Object
		{
			protected ViewHolder(View itemView) => ItemView = itemView ?? throw new Java.Lang.IllegalArgumentException("itemView may not be null");

			protected ViewHolder(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
			{
			}

			internal RecyclerView Owner { get; set; }

			public View ItemView { get; }
			public int ItemViewType { get; internal set; }

			// Where its item is now (NoPosition once it has left the list).
			public int AdapterPosition => Owner?.PositionOf(this) ?? NoPosition;
		}

		public abstract class LayoutManager : Java.Lang.Object
		{
			protected LayoutManager()
			{
			}

			internal RecyclerView Owner { get; set; }
			internal int ScrollPosition { get; private set; }

			// Where the list shows from; the scroll listeners are told after the next pass.
			public virtual void ScrollToPosition(int position)
			{
				ScrollPosition = position;
				Owner?.Scrolled();
			}
		}

		public class ItemDecoration : Java.Lang.Object
		{
			public virtual void GetItemOffsets(Rect outRect, View view, RecyclerView parent, State state) => outRect.Set(0, 0, 0, 0);
		}

		public class State : Java.Lang.Object
		{
			internal State()
			{
			}
		}

		public abstract class ItemAnimator : Java.Lang.Object
		{
			protected ItemAnimator()
			{
			}

			public abstract bool IsRunning { get; }

			public abstract void RunPendingAnimations();
			public abstract void EndAnimation(ViewHolder item);
			public abstract void EndAnimations();

			public virtual bool CanReuseUpdatedViewHolder(ViewHolder viewHolder) => true;
		}

		public abstract class OnScrollListener : Java.Lang.Object
		{
			protected OnScrollListener()
			{
			}

			public virtual void OnScrolled(RecyclerView recyclerView, int dx, int dy)
			{
			}
		}
	}

	// Items in a row or a column; every item counts as visible, from the scroll position on.
	public class LinearLayoutManager : RecyclerView.LayoutManager
	{
		public const int Horizontal = 0;
		public const int Vertical = 1;

		public LinearLayoutManager(Context context) : this(context, Vertical, false)
		{
		}

		public LinearLayoutManager(Context context, int orientation, bool reverseLayout)
		{
			Orientation = orientation;
		}

		internal int Orientation { get; set; }

		public int FindFirstVisibleItemPosition()
		{
			int count = Owner?.GetAdapter()?.ItemCount ?? 0;
			return count == 0 ? RecyclerView.NoPosition : Math.Clamp(ScrollPosition, 0, count - 1);
		}

		public int FindFirstCompletelyVisibleItemPosition() => FindFirstVisibleItemPosition();

		// Every row is laid out, so the last row is the last one visible.
		public int FindLastVisibleItemPosition()
		{
			int count = Owner?.GetAdapter()?.ItemCount ?? 0;
			return count == 0 ? RecyclerView.NoPosition : count - 1;
		}
	}

	public class GridLayoutManager : LinearLayoutManager
	{
		public GridLayoutManager(Context context, int spanCount) : base(context) => SpanCount = spanCount;

		internal int SpanCount { get; }
	}

	// The views are already in place, so the Dispatch* calls have nothing left to do.
	public abstract class SimpleItemAnimator : RecyclerView.ItemAnimator
	{
		protected SimpleItemAnimator()
		{
		}

		public abstract bool AnimateAdd(RecyclerView.ViewHolder holder);
		public abstract bool AnimateRemove(RecyclerView.ViewHolder holder);
		public abstract bool AnimateMove(RecyclerView.ViewHolder holder, int fromX, int fromY, int toX, int toY);
		public abstract bool AnimateChange(RecyclerView.ViewHolder oldHolder, RecyclerView.ViewHolder newHolder, int fromLeft, int fromTop, int toLeft, int toTop);

		public void DispatchAddStarting(RecyclerView.ViewHolder item)
		{
		}

		public void DispatchAddFinished(RecyclerView.ViewHolder item)
		{
		}

		public void DispatchRemoveFinished(RecyclerView.ViewHolder item)
		{
		}

		public void DispatchMoveFinished(RecyclerView.ViewHolder item)
		{
		}

		public void DispatchChangeStarting(RecyclerView.ViewHolder item, bool oldItem)
		{
		}

		public void DispatchChangeFinished(RecyclerView.ViewHolder item, bool oldItem)
		{
		}
	}
}
