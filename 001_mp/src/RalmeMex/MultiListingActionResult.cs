/*
 * Reports an overall result plus arrays of item ids and item errors. Both arrays stay null until
 * set, because the constructor assigns nothing.
 */
using System.ComponentModel.DataAnnotations;

namespace RalmeMex
{
	public class MultiListingActionResult
	{
		private EGenericResult m_result;
		private long[] m_items;
		private ItemError[] m_errors;
		#region Properties.
		public EGenericResult Result
		{
			get { return m_result; }
			set { m_result = value; }
		}
		public long[] Items
		{
			get { return m_items; }
			set { m_items = value; }
		}
		public ItemError[] Errors
		{
			get { return m_errors; }
			set { m_errors = value; }
		}
		#endregion // Properties.

		public MultiListingActionResult()
		{
		}
	}
}
