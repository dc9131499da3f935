/*
 * Holds an account balance, starting at zero, and a list of account entries, starting empty.
 */
using System.Collections.Generic;
using RalmeMex;

namespace mp.Core.ViewModels
{
	public class MyAccountViewModel
	{
		//----

		public decimal Balance;

		public List<AccountEntry> Entries;

		//----

		public MyAccountViewModel()
		{
			Balance = 0.0M;
			Entries = new List<AccountEntry>();
		}
	}
}
