namespace mp.Fragments
{
    /// <summary>
    /// Runs what a closed filter flyout leaves to be done on the list it filtered.
    /// </summary>
    public static class ActionExecutor
    {
        /// <summary>
        /// Tells the list that its filters were closed.
        /// </summary>
        public static void HandleEvent(IFilterableFragment fragment)
        {
            fragment.FiltersClosed();
        }
    }
}
