/*
 * Stores four photo limits: Min, Max, MaxWidth and MaxHeight. All start at zero.
 */
namespace RalmeMex
{
	public class PhotoSpecs
	{
		private int m_min;
		private int m_max;
		private int m_maxWidth;
		private int m_maxHeight;

		#region Properties.
		/// <summary>
		/// Nothing here enforces Min &lt;= Max or positive sizes. Any such check belongs to
		/// whatever code reads these values.
		/// </summary>
		public int Min
		{
			get { return m_min; }
			set { m_min = value; }
		}
		public int Max
		{
			get { return m_max; }
			set { m_max = value; }
		}
		public int MaxWidth
		{
			get { return m_maxWidth; }
			set { m_maxWidth = value; }
		}
		public int MaxHeight
		{
			get { return m_maxHeight; }
			set { m_maxHeight = value; }
		}
		#endregion // Properties.

		public PhotoSpecs()
		{
		}

	}
}
