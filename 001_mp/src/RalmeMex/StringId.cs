namespace RalmeMex
{
    /// <summary>
    /// simple data class that associates an identifier with a string
    /// </summary>
    public class StringId
    {

        #region Properties

        /// <summary>
        /// the identifier
        /// </summary>
        public long Id
        {
            get;
            set;
        }

        /// <summary>
        /// the item associated with the identifier
        /// </summary>
        public string Item
        {
            get;
            set;
        }

        #endregion

        /// <summary>
        /// The argument order is item first, then id, which is the reverse of the property order.
        /// </summary>
        public StringId(string item, long id)
        {
            Id = id;
            Item = item;
        }

        /// <summary>
        /// The identifier as an int, as the lists of sections and categories use it.
        /// </summary>
        public int GetIntId()
        {
            return (int)Id;
        }

    }
}
