/*
 * Describes one locality by id and name, and ties it to a region and a country through plain
 * integer ids. Nothing here checks that those ids exist.
 */
using System.ComponentModel.DataAnnotations;

namespace RalmeMex
{
	public class Locality
	{
		private int m_id;
		private string m_name;
		private int m_regionId;
		private int m_countryId;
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
		public int RegionId
		{
			get { return m_regionId; }
			set { m_regionId = value; }
		}
		public int CountryId
		{
			get { return m_countryId; }
			set { m_countryId = value; }
		}
		#endregion // Properties.

		public Locality()
		{
		}

		/// <summary>
		/// Copies all four properties from l. Name is an immutable string, so both objects can
		/// share it safely. A null l throws NullReferenceException on the first read.
		/// </summary>
		public Locality(Locality l)
		{
			this.Id = l.Id;
			this.Name = l.Name;
			this.RegionId = l.RegionId;
			this.CountryId = l.CountryId;
		}
	}
}
