namespace RalmeMex
{
    /// <summary>
    /// returns a list of fomat threads
    /// </summary>
    public class ThreadsList
    {

        #region Properties

        /// <summary>
        /// the total number of results
        /// </summary>
        public int TotalResults
        {
            get;
            set;
        }

        /// <summary>
        /// the returned threads
        /// </summary>
        public ThreadItemInfo[] Threads
        {
            // Threads holds only one page, so its length can be smaller than TotalResults; it has
            // no default and can be null.
            get;
            set;
        }

        #endregion

    }
}
