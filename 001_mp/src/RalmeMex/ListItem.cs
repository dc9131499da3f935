/*
 * Holds one listing's data as a plain property bag that Newtonsoft.Json can read and write. Each
 * property passes straight through to its own backing field with no checks, so any value,
 * including null strings, is stored as given. Dates and times are kept as strings, so no parsing
 * or time-zone conversion happens here.
 */
using Newtonsoft.Json;

namespace RalmeMex
{
	public class ListItem
	{
		private long m_PKID;
		private int m_sect;
		private int m_cat;
		private string m_title;
		private string m_desc;
		private double m_price;
		private string m_priceSuffix;
		private string m_imageUrl;
		private string m_fullImageUrl;
		private bool m_highlight;
		private bool m_watched;
		private bool m_buyNow;
		private bool m_wanted;
		private string m_dateAddedUtc;
		private EDMPaidListingType m_paidListingType;
		private string m_expiryTimeUtc;
		private string m_paidUpToUtc;
		private bool m_freeTier;
		private bool m_awaitingOwnerApproval;
		private EPropertySellerType m_propertySellerType;
		private ItemExtraParams m_NParams;
		private EExtraParamsType m_extraParamsType;
		private ItemExtraParams m_SParams;
		#region Properties.
		public long PKID
		{
			get { return m_PKID; }
			set { m_PKID = value; }
		}

		public int SectionId
		{
			get { return m_sect; }
			set { m_sect = value; }
		}

		public int CategoryId
		{
			get { return m_cat; }
			set { m_cat = value; }
		}

		public string Title
		{
			get { return m_title; }
			set { m_title = value; }
		}

		public string Description
		{
			get { return m_desc; }
			set { m_desc = value; }
		}

		/// <summary>
		/// Price is a double, unlike the decimal amounts in OrderEntry and PendingOrder. A value
		/// such as 19.99 is therefore stored as binary floating point.
		/// </summary>
		public double Price
		{
			get { return m_price; }
			set { m_price = value; }
		}

		public string PriceSuffix
		{
			get { return m_priceSuffix; }
			set { m_priceSuffix = value; }
		}

		public string ImageUrl
		{
			get { return m_imageUrl; }
			set { m_imageUrl = value; }
		}

		public string FullImageUrl
		{
			get { return m_fullImageUrl; }
			set { m_fullImageUrl = value; }
		}

		public bool IsHighlighted
		{
			get { return m_highlight; }
			set { m_highlight = value; }
		}

		public bool IsWatched
		{
			get { return m_watched; }
			set { m_watched = value; }
		}

		public bool IsBuyNow
		{
			get { return m_buyNow; }
			set { m_buyNow = value; }
		}

		public bool IsWanted
		{
			get { return m_wanted; }
			set { m_wanted = value; }
		}

		public string DateAddedUTC
		{
			get { return m_dateAddedUtc; }
			set { m_dateAddedUtc = value; }
		}

		public EDMPaidListingType PaidListingType
		{
			get { return m_paidListingType; }
			set { m_paidListingType = value; }
		}

		public string ExpiryTimeUTC
		{
			get { return m_expiryTimeUtc; }
			set { m_expiryTimeUtc = value; }
		}

		public string PaidUpToUTC
		{
			get { return m_paidUpToUtc; }
			set { m_paidUpToUtc = value; }
		}

		public bool FreeTier
		{
			get { return m_freeTier; }
			set { m_freeTier = value; }
		}
		public bool AwaitingOwnerApproval
		{
			get { return m_awaitingOwnerApproval; }
			set { m_awaitingOwnerApproval = value; }
		}

		public EPropertySellerType PropertySellerType
		{
			get { return m_propertySellerType; }
			set { m_propertySellerType = value; }
		}

		/// <summary>
		/// When N_Params is null, Newtonsoft.Json leaves the property out of the serialized output
		/// instead of writing null. S_Params below carries the same attribute.
		/// </summary>
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public ItemExtraParams N_Params
		{
			get { return m_NParams; }
			set { m_NParams = value; }
		}

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public ItemExtraParams S_Params
		{
			get { return m_SParams; }
			set { m_SParams = value; }
		}

		/// <summary>
		/// ExtraParamsType is stored independently of N_Params and S_Params, and nothing in this
		/// class keeps the three in agreement.
		/// </summary>
		public EExtraParamsType ExtraParamsType
		{
			get { return m_extraParamsType; }
			set { m_extraParamsType = value; }
		}
		#endregion // Properties.

		/// <summary>
		/// These three assignments repeat the default false that the bool fields already have.
		/// Every other field keeps its language default: null for strings and N_Params/S_Params,
		/// zero for numbers, and the zero value for each enum.
		/// </summary>
		public ListItem()
		{
			this.IsHighlighted = false;
			this.IsWatched = false;
			this.IsBuyNow = false;
		}
	}
}
