/*
 * One callback, ShowThread, taking thread, recipient and item ids plus two flags.
 */
using AndroidX.RecyclerView.Widget;
using RalmeMex;

namespace mp.Activities
{
    public interface IThreadListCallbacks
    {
        void ShowThread( long ThreadID, long recipientID, long itemID, bool closeThreads, bool ifSplitOnly );
    }
}
