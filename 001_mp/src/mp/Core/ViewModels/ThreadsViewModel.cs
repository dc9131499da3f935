using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RalmeMex;

namespace mp.Core.ViewModels
{
    public partial class ThreadsViewModel
    {
        private int maxthreads;
        private long itemid;
        private long agentid;
        private bool onlyunread;
        private bool filteritem;
        private bool endoflist;
        private List<ThreadItemInfo> threads;
        private ItemMiniData itemMini;
        private int dbrecordsread;
        private bool startingThread;
        private int selectedindex;
        private bool nomessages;
        private bool firstread;

        private const int MaxRecords = 10;

        public int MaxThreads
        {
            get { return maxthreads; }
            set { maxthreads = value; }
        }
        public long ItemID
        {
            get { return itemid; }
            set { itemid = value; }
        }
        public long AgentID
        {
            get { return agentid; }
            set { agentid = value; }
        }

        public bool FilterUnread
        {
            get { return onlyunread; }
            set { onlyunread = value; }
        }

        public bool FilterItem
        {
            get { return filteritem; }
            set { filteritem = value; }
        }

        public bool EndOfListReached
        {
            get { return endoflist; }
            set { endoflist = value; }
        }

		public List<ThreadItemInfo> Threads
        {
            get { return threads; }
            set { threads = value; }
        }

        public ItemMiniData MiniItem
        {
            get { return itemMini; }
            set { itemMini = value; }
        }

        public int DBRecordsRead
        {
            get { return dbrecordsread; }
            set { dbrecordsread = value; }
        }

        public bool StartingThread
        {
            get { return startingThread; }
            set { startingThread = value; }
        }

        public int SelectedIndex
        {
            get { return selectedindex; }
            set { selectedindex = value; }
        }

        public bool NoMessages
        {
            get { return nomessages; }
            set { nomessages = value; }
        }

        public bool FirstRead
        {
            get { return firstread; }
            set { firstread = value; }
        }


        /// <summary>
        /// Resets paging so the next LoadThreads starts again from offset zero, and empties the
        /// pending texts too.
        /// </summary>
        public void ClearData()
        {
            Threads.Clear();
            // MaxThreads of -1 marks that no server total has been read since the reset.
            MaxThreads = -1;
            EndOfListReached = false;
            DBRecordsRead = 0;
            Pending.Clear();
            NoMessages = false;
            FirstRead = false;
        }

        public int ThreadCount { get { return Threads.Count; } }


        public bool HasThread(long threadId)
        {
            return (Threads.FindIndex(t => t.ID == threadId) >= 0);
        }

        public void DeleteThread(long threadId)
        {
            Threads.RemoveAll(t => t.ID == threadId);
        }

        /// <summary>
        /// Fetches the next page of up to MaxRecords threads, starting at the current message
        /// count, and appends it to Threads.
        /// </summary>
        public async Task<List<ThreadItemInfo>> LoadThreads(string authtoken, ApiOptions handler, System.Threading.CancellationToken cancellationtoken)
        {
            // FirstRead is true only when nothing has been loaded yet, so it marks the first page.
            FirstRead = GetMessageCount() == 0;
            if (StartingThread)
            {
                // A new thread has no selection yet; -1 lets the item row below claim index 0.
                SelectedIndex = -1;
            }
            var api = ServiceLocator.Store.FetchByName(authtoken, 0, handler, cancellationtoken);
            // A fromDt of -1 asks for threads of any date and archived false for the live ones; the
            // server takes no item or unread filter, so those are applied to the page below.
            var result = await api.GetThreads(GetMessageCount(), MaxRecords, -1, false);
            if (result.Item1 == System.Net.HttpStatusCode.OK && result.Item2 != null)
            {
                RalmeMex.ThreadsList tlist = result.Item2;
				List<ThreadItemInfo> threadsToAdd = new List<ThreadItemInfo>(APICompletionManager.GetThreadsForUser(tlist));
                // The count is taken before local threads and the item row are merged in, so
                // paging and end-of-list follow server rows only.
                int readcount = threadsToAdd.Count;
                // For example, 10 messages already held plus 10 read gives DBRecordsRead 20.
                DBRecordsRead = GetMessageCount() + readcount;
                threadsToAdd.RemoveAll(t => (FilterItem && t.ItemID != ItemID) || (FilterUnread && t.IsRead));
                //First we check if from the database we have some more than what the API has

                List<ThreadItemInfo> textualmessages = GetThreadInfos();
				//Remove API threads that are already among the textual messages
				if (threadsToAdd.Count > 0)
				{
					// Drops server threads that a local text already shows, so the same thread
					// does not appear twice.
					PruneMessages(threadsToAdd, textualmessages);
				}
                if (StartingThread == true)
				{
                    // Local texts go first, so they sit above the server results.
                    threadsToAdd.InsertRange(0, textualmessages);
                    if (MiniItem == null)
                    {
                        //Get it from the API if we can, else we have nothing to display
                        ThreadItemInfo additem = await GetItemMiniAsThreadItem(ItemID, authtoken, handler, cancellationtoken);
                        if (additem != null)
                        {
							// The item row is put at index 0, ahead of local texts and server
							// threads.
							threadsToAdd.Insert(0, additem);
                            if (SelectedIndex == -1)
                            {
                                SelectedIndex = 0;
                            }
                        }
                    }
				}
				if (threadsToAdd.Count > 0)
				{
					Threads.AddRange(threadsToAdd);

				}
				// A page with no server rows means paging is done, even if local rows were added.
				if (readcount == 0)
				{
					EndOfListReached = true;
				}
                MaxThreads = tlist.TotalResults;
                // NoMessages needs both no server rows and an empty list, so a list holding only
                // local rows still counts as having messages.
                NoMessages = (DBRecordsRead == 0 && Threads.Count == 0);
                return threadsToAdd;
			}
            else
            {
                // Any non-OK status, or OK with no body, becomes an ApiException instead of a
                // partial result.
                throw new ApiException(result.Item1, StringLookup.GetString(25538), false);
            }
        }

        public void InitPending()
        {
            Pending = PendingTextsList.Get(Constants.PendingTexts);
        }

        /// <summary>
        /// Will remove from the first list the threads whose positive ID is already in the second list
        /// </summary>
        /// <param name="firstlist">First list.</param>
        /// <param name="secondlist">Second list.</param>
        private void PruneMessages(List<ThreadItemInfo> firstlist, List<ThreadItemInfo> secondlist)
        {
            // Only positive IDs count, so local entries with zero or negative IDs never prune
            // anything.
            IEnumerable<long> apiids = secondlist.Select(x => x.ID).Where(e => e > 0);
            // The ID filter runs lazily and is enumerated again for each element checked.
            firstlist.RemoveAll(p => apiids.Contains(p.ID));
        }


        /// <summary>
        /// Will try to get an item and display it as mini for a thread item
        /// </summary>
        /// <param name="itemid">Itemid to get</param>
        /// <param name="authtoken">authtoken</param>
        /// <param name="handler">chat handler</param>
        /// <param name="cancellationtoken">cancellation token</param>
        /// <returns>ThreadItemInfo or null</returns>
        private async Task<ThreadItemInfo> GetItemMiniAsThreadItem(long itemid, string authtoken, ApiOptions handler, System.Threading.CancellationToken cancellationtoken)
        {
            ThreadItemInfo returnval = null;
            ItemMiniData itemmini = await ItemClient.GetItemMiniDataAsync(ItemID, itemid, authtoken, handler, cancellationtoken);
            if (itemmini != null)
            {
                ThreadItemInfo threadinfo = new ThreadItemInfo();
                threadinfo.ID = 0;
                threadinfo.Title = itemmini.Name;
                threadinfo.OtherUser = itemmini.Seller;
                threadinfo.ImageUrl = itemmini.PhotoUrl;
                threadinfo.ItemID = ItemID;
                threadinfo.AskerID = Constants.NOID;
                // An item with no owner has SellerID 0, which is NOID.
                threadinfo.ResponderID = itemmini.SellerID;
                threadinfo.Message = "";
                threadinfo.Time = "";
                returnval = threadinfo;
            }
            return returnval;
        }

        /// <summary>
        /// Texts written here that the server has not confirmed yet, as thread rows.
        /// </summary>
        public List<ThreadItemInfo> Pending { get; set; }

        public ThreadsViewModel()
        {
            Threads = new List<ThreadItemInfo>();
            Pending = new List<ThreadItemInfo>();
        }

        /// <summary>
        /// How many server rows have been paged in so far; the next page starts there.
        /// </summary>
        public int GetMessageCount()
        {
            return DBRecordsRead;
        }

        /// <summary>
        /// The pending texts as rows of the thread list.
        /// </summary>
        public List<ThreadItemInfo> GetThreadInfos()
        {
            return new List<ThreadItemInfo>(Pending);
        }
    }
}
