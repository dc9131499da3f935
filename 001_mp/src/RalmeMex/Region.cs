/*
 * Describes one region by id and name, and ties it to a country through an integer id.
 */
namespace RalmeMex
{
	public class Region
	{
		private int m_id;
		private string m_name;
		private int m_country;
		#region Properties.
		public int Id
		{
			get { return m_id; }
			set { m_id = value; }
		}
		public string Name
		{
			get { return m_name; }
			set { m_name = value; }
		}
		public int CountryId
		{
			get { return m_country; }
			set { m_country = value; }
		}
		#endregion // Properties.

		public Region()
		{
		}

		/// <summary>
		/// Copies Id, Name and CountryId from r. A null r throws NullReferenceException on the
		/// first read.
		/// </summary>
		public Region(Region r)
		{
			this.Id = r.Id;
			this.Name = r.Name;
			this.CountryId = r.CountryId;
		}
	}
}
