/*
 * Holds a page of orders alongside a record count.
 */
using System.Collections.Generic;

namespace RalmeMex
{
	public class OrdersResult
	{
		public int TotalRecords;
		public List<OrderEntry> Orders;
		public OrdersResult()
		{
			this.TotalRecords = 0;
			// Orders starts as an empty list rather than null. TotalRecords is set separately and
			// is not derived from Orders.Count.
			this.Orders = new List<OrderEntry>();
		}
	}
}
