using RalmeMex;

using System;
using System.Collections.Generic;
using System.Linq;

using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Views;
using Android.Widget;

using Java.Util;

using AndroidX.RecyclerView.Widget;
using Uri = Android.Net.Uri;

partial class ThreadItemsAdapter : RecyclerView.Adapter
{
	private RecyclerView _rv;

	public List<ThreadItemInfo> threads;

	public bool hasFooter;

	protected int footerViewType;

	protected int footerStatus = 0;

	private int _selectedPosition;

	private bool _triggerWatchlistChange;
	private const int ITEM_STATE_ALTERNAMES = 1;
	private const int ITEM_STATE_ALTERNAMES_2 = 2;

	/// <summary>
	/// The footer takes one extra position after the data, so ItemCount is DataCount + 1 while it
	/// is shown.
	/// </summary>
	public override int ItemCount => threads.Count() + (hasFooter ? 1 : 0);
	public int DataCount => threads.Count();

	public ThreadItemsAdapter(RecyclerView rv)
	{
		_rv = rv;
		threads = new List<ThreadItemInfo>();

		hasFooter = false;
		footerViewType = 0;
		_selectedPosition = -1;
		_triggerWatchlistChange = false;
	}

	public ThreadItemInfo GetItem(int position)
	{
		return threads[position];
	}

	public int IndexOfThread(long id)
	{
		return threads.FindIndex(ii => ii.ID == id);
	}

	public void Clear()
	{
		threads.Clear();
		hasFooter = false;
		_selectedPosition = -1;

		NotifyDataSetChanged();
	}

	public void SetItems(List<ThreadItemInfo> items, int selectedPosition = -1)
	{
		threads.Clear();
		threads.AddRange(items);
		_selectedPosition = selectedPosition;

		NotifyDataSetChanged();
	}

	public int GetSelectedPosition()
	{
		return _selectedPosition;
	}

	public void SetSelectedPosition(int p)
	{
		if (p != _selectedPosition)
		{
			if (_selectedPosition >= 0)
			{
				// Redraws the old row with a payload so only its highlight changes instead of a
				// full rebind.
				NotifyItemChanged(_selectedPosition, ITEM_STATE_ALTERNAMES);
			}
			_selectedPosition = p;
			if (_selectedPosition >= 0) NotifyItemChanged(_selectedPosition, ITEM_STATE_ALTERNAMES);
		}
	}

	public void SetHighlightEnabled(bool triggerWatchlistChange)
	{
		_triggerWatchlistChange = triggerWatchlistChange;

		// Refreshes the selected row so it picks up the new setting at once.
		if (_selectedPosition > -1) NotifyItemChanged(_selectedPosition, ITEM_STATE_ALTERNAMES);
	}

	public void AppendItems(List<ThreadItemInfo> items)
	{
		int firstNewPosition = threads.Count;

		threads.AddRange(items);

		if (hasFooter)
		{
			// With a footer, firstNewPosition held the footer and now holds the first new item, so it is
			// changed rather than inserted; the footer moves to the end. For example, with 5 items
			// and a footer, adding 3 changes 5 and inserts 6 to 8.
			NotifyItemChanged(firstNewPosition);
			NotifyItemRangeInserted(firstNewPosition + 1, items.Count);
		}
		else
		{
			NotifyItemRangeInserted(firstNewPosition, items.Count());
		}
	}

	public void MoveToTop(int p)
	{
		// Position 0 is already on top and out-of-range positions are ignored; footer positions
		// can never be moved.
		if (p >= threads.Count || p <= 0) return;

		// A selection on the moved row follows it; one on the rows between 0 and p shifts down
		// with them.
		if (_selectedPosition == p) _selectedPosition = 0;
		else if (_selectedPosition >= 0 && _selectedPosition < p) _selectedPosition++;

		// Checked before the move, because afterwards the list is no longer at its old scroll
		// state. When the top row was fully visible, the view scrolls back so the moved thread
		// shows.
		var atTop = DetermineIfAtTop();

		var i = threads[p];
		threads.RemoveAt(p);
		threads.Insert(0, i);
		NotifyItemMoved(p, 0);

		if (atTop) ScrollToTop();
	}

	public void UpdateItem(int p, ThreadItemInfo i)
	{
		if (p >= threads.Count) return;

		threads[p] = i;
		NotifyItemChanged(p, ITEM_STATE_ALTERNAMES_2);
	}

	public void InsertItem(int p, ThreadItemInfo i)
	{
		// p equal to Count appends, placing the item just before any footer.
		if (p > threads.Count) return;

		var recentTop = false;
		if (p == 0)
		{
			recentTop = DetermineIfAtTop();
		}

		threads.Insert(p, i);
		NotifyItemInserted(p);

		if (recentTop)
		{
			ScrollToTop();
		}
	}

	public void RemoveItem(int i)
	{
		if (i >= threads.Count) return;

		threads.RemoveAt(i);
		NotifyItemRemoved(i);

		// A selection below the removed row moves up with it; then it is clamped. An empty list
		// leaves it at -1, so no row gets refreshed.
		if (i < _selectedPosition) _selectedPosition--;
		if (_selectedPosition >= threads.Count) _selectedPosition = threads.Count - 1;
		if (_selectedPosition >= 0) NotifyItemChanged(_selectedPosition, ITEM_STATE_ALTERNAMES);
	}

	public void ShowFooter(bool p, int status, int viewType = 101)
	{
		footerStatus = status;
		footerViewType = viewType;
		SetFooter(p);
	}

	public void SetFooter(bool p)
	{
		if (hasFooter != p)
		{
			hasFooter = p;
			if (hasFooter)
			{
				// The footer always sits at index DataCount, right after the last thread.
				NotifyItemInserted(DataCount);
			}
			else
			{
				NotifyItemRemoved(DataCount);
			}
		}
	}

	#region Overrides

	public override int GetItemViewType(int position)
	{
		// Only the last position is the footer; every data row uses view type 0.
		if (hasFooter && position == ItemCount - 1)
		{
			return footerViewType;
		}
		else
		{
			return 0;
		}
	}

	public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
	{
		// Binding with an empty payload list makes a full bind, the same as having no partial
		// update.
		OnBindViewHolder(holder, position, new List<Java.Lang.Object>());
	}

	#endregion

	#region Auxiliaries

	private bool DetermineIfAtTop()
	{
		// Requires a LinearLayoutManager; any other layout manager makes this cast throw.
		var llm = (LinearLayoutManager)_rv.GetLayoutManager();

		if (llm.FindFirstCompletelyVisibleItemPosition() == 0)
		{
			return true;
		}

		return false;
	}

	private void ScrollToTop()
	{
		_rv.ScrollToPosition(0);
	}

	#endregion

	#region Rows

	public event EventHandler<mp.RVThreadsAdapterClickEventArgs> ItemClick;
	public event EventHandler<mp.RVThreadsAdapterClickEventArgs> ItemLongClick;

	/// <summary>
	/// Threads use rvthreads_row; the footer row is a bare progress bar, whose holder finds none
	/// of the row's views.
	/// </summary>
	public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
	{
		View row = viewType == 0
			? LayoutInflater.From(parent.Context).Inflate(mp.Resource.Layout.rvthreads_row, parent, false)
			: new ProgressBar(parent.Context);
		return new mp.RVThreadsAdapterViewHolder(row, OnClick, OnLongClick) { IsFooter = viewType != 0 };
	}

	/// <summary>
	/// The ITEM_STATE_ALTERNAMES payload only redraws the highlight; any other bind fills the row
	/// too. The footer shows its progress while its status is 0.
	/// </summary>
	public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position, IList<Java.Lang.Object> payloads)
	{
		var vh = (mp.RVThreadsAdapterViewHolder)holder;
		if (vh.IsFooter)
		{
			vh.ItemView.Visibility = footerStatus == 0 ? ViewStates.Visible : ViewStates.Gone;
			return;
		}

		var thread = threads[position];
		bool highlightOnly = payloads.Count > 0 && payloads.All(p => p.Equals(new Java.Lang.Integer(ITEM_STATE_ALTERNAMES)));
		if (!highlightOnly)
		{
			vh.Title.Text = thread.Title;
			vh.Message.Text = thread.Message;
			vh.Time.Text = thread.Time;
			vh.FromTo.Text = thread.OtherUser;
			vh.Unread.Visibility = thread.IsRead ? ViewStates.Gone : ViewStates.Visible;
			mp.Extensions.LoadImage(vh.Image, thread.ImageUrl);
		}
		vh.ItemView.Selected = _triggerWatchlistChange && position == _selectedPosition;
	}

	void OnClick(mp.RVThreadsAdapterClickEventArgs args)
	{
		ItemClick?.Invoke(this, args);
	}

	void OnLongClick(mp.RVThreadsAdapterClickEventArgs args)
	{
		ItemLongClick?.Invoke(this, args);
	}

	#endregion
}
