/*
 * A RecyclerView scroll listener for a linear layout. It raises LoadMoreEvent whenever a scroll
 * leaves the last items on screen, which lets the list load another page. advanceLoad makes the
 * event fire that many items before the true end.
 */
using System;
using AndroidX.RecyclerView.Widget;

namespace mp.Listeners
{
    public class OnScrollListener : RecyclerView.OnScrollListener
    {
        public delegate void LoadMoreEventHandler(object sender, EventArgs e);

        private LoadMoreEventHandler _loadMoreEvent;
        private int _advanceLoad;
        private LinearLayoutManager _layoutManager;

        public event LoadMoreEventHandler LoadMoreEvent
        {
            add { _loadMoreEvent = (LoadMoreEventHandler)System.Delegate.Combine(_loadMoreEvent, value); }
            remove { _loadMoreEvent = (LoadMoreEventHandler)System.Delegate.Remove(_loadMoreEvent, value); }
        }

        public OnScrollListener(LinearLayoutManager layoutManager, int advanceLoad = 0)
        {
            _layoutManager = layoutManager;
            _advanceLoad = advanceLoad;
        }

        public override void OnScrolled(RecyclerView recyclerView, int dx, int dy)
        {
            base.OnScrolled(recyclerView, dx, dy);
            var visibleItemCount = recyclerView.ChildCount;
            var totalItemCount = recyclerView.GetAdapter().ItemCount;
            var firstVisibleItemPosition = _layoutManager.FindFirstVisibleItemPosition();

            // Fires on every scroll callback while the condition holds, not just once. Example: 10
            // children on screen, first visible position 35 and advanceLoad 5 add up to 50, so
            // with 50 items in total the event fires.
            if (visibleItemCount + firstVisibleItemPosition + _advanceLoad >= totalItemCount)
            {
                _loadMoreEvent(this, null);
            }
        }
    }
}
