/*
 * One order row with its number, time stamp, item name, decimal amount and status text.
 */
using System;

namespace RalmeMex
{
	public class OrderEntry
	{
		public int OrderNumber;
		public DateTime TimeStamp;
		public string ItemName;
		public decimal Amount;
		public string StatusText;

		public OrderEntry()
		{
		}
	}
}
