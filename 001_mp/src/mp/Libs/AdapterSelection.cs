namespace mp.Libs
{
    /// <summary>
    /// Reads the choice made in a selection list.
    /// </summary>
    internal static class AdapterSelection
    {
        /// <summary>
        /// The user of the first checked row, or null when no row is checked.
        /// </summary>
        public static SelectUserInfo GetCheckedValue(SelectionAdapter adapter)
        {
            if (adapter.Checked == null || adapter.Checked.Count == 0)
                return null;
            return adapter.Items[adapter.Checked[0]];
        }
    }
}
