/*
 * Holds order entries with a total count, starting at zero with an empty list rather than null.
 */
using System.Collections.Generic;
using RalmeMex;


namespace mp.Core.ViewModels
{
    public class MyOrdersViewModel
    {
        public int TotalRecords;
        public List<OrderEntry> Entries;


        public MyOrdersViewModel()
        {
            TotalRecords = 0;
            Entries = new List<OrderEntry>();
        }
    }
}
