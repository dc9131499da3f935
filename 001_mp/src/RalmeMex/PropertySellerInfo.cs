/*
 * Describes a user's property-seller standing through profile and listing flags, a seller type, an
 * agents-restricted flag and a seller-type-required flag. All bools start false, and the seller
 * type starts at its enum's zero value. The flags are independent, so, for example,
 * HasActiveProfile and HasDisabledProfile can both be true at once. Any rule that combines them
 * lives in the code that fills this object.
 */
using System.ComponentModel.DataAnnotations;

namespace RalmeMex
{
	public class PropertySellerInfo
	{
		private bool m_hasDisabledProfile;
		private bool m_hasActiveProfile;
		private bool m_hasPropertyProfile;
		private bool m_hasPropertyListings;
		private bool m_hasExpiredPropertyListings;
		private EPropertySellerType m_propertySellerType;
		private bool m_propertyAgentsRestricted;
		private bool m_sellerTypeRequired;

		public bool HasDisabledProfile
		{
			get { return m_hasDisabledProfile; }
			set { m_hasDisabledProfile = value; }
		}

		public bool HasActiveProfile
		{
			get { return m_hasActiveProfile; }
			set { m_hasActiveProfile = value; }
		}

		public bool HasPropertyProfile
		{
			get { return m_hasPropertyProfile; }
			set { m_hasPropertyProfile = value; }
		}

		public bool HasPropertyListings
		{
			get { return m_hasPropertyListings; }
			set { m_hasPropertyListings = value; }
		}

		public bool HasExpiredPropertyListings
		{
			get { return m_hasExpiredPropertyListings; }
			set { m_hasExpiredPropertyListings = value; }
		}

		public EPropertySellerType PropertySellerType
		{
			get { return m_propertySellerType; }
			set { m_propertySellerType = value; }
		}

		public bool PropertyAgentsRestricted
		{
			get { return m_propertyAgentsRestricted; }
			set { m_propertyAgentsRestricted = value; }
		}

		/// <summary>
		/// The public name PropertySellerTypeRequired differs from its field, m_sellerTypeRequired.
		/// </summary>
		public bool PropertySellerTypeRequired
		{
			get { return m_sellerTypeRequired; }
			set { m_sellerTypeRequired = value; }
		}

		public PropertySellerInfo()
		{
		}
	}
}
