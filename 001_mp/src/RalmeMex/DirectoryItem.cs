/*
 * Holds one directory listing for display: company and contact data, category names, links,
 * address and locality, photos, rating and ownership. The constructor sets every string to an
 * empty string and every array to an empty array, so no reference member of a new instance is
 * null; PKID, Rating, RatingCount and ShowTelephone keep their type defaults of 0, 0.0 and false.
 * Setters store whatever they are given, including null, so that guarantee lasts only until a
 * caller assigns one.
 */
namespace RalmeMex
{
	public class DirectoryItem
	{
		public DirectoryItem ()
		{
			_SubCategories = new string[0];
			_Telephones = new string[0];
			_Photos = new PhotoInfo[0];
			_CompanyId = 0;
			_Company = "";
			_Email = "";
			_CategoryId = 0;
			_Category = "";
			_Description = "";
			_LogoUrl = "";
			_DetailsUrl = "";
			_EditUrl = "";
			_Locality = "";
			_Status = "";
			_Address1 = "";
			_Address2 = "";
			_Postcode = "";
			_UserId = 0;
			_LocalityId = 0;
			_IsOwner = false;
		}

		int _PKID;
		int _CompanyId;
		string _Company;
		string _Email;
		int _CategoryId;
		string _Category;
		/// <summary>
		/// Subcategories are held as strings here, unlike the int[] of DirectoryDefinition, so
		/// values cannot be copied between the two types directly.
		/// </summary>
		string[] _SubCategories;
		string _Description;
		string _LogoUrl;
		string _DetailsUrl;
		string _EditUrl;
		string[] _Telephones;
		bool _ShowTelephone;
		/// <summary>
		/// Rating and RatingCount are separate fields with nothing linking them, so code that
		/// changes one must keep the other consistent.
		/// </summary>
		float _Rating;
		int _UserId;
		bool _IsOwner;
		string _Status;
		/// <summary>
		/// The empty default lets callers loop over Photos or read its Length without a null check.
		/// </summary>
		PhotoInfo[] _Photos;
		int _RatingCount;
		string _Address1;
		string _Address2;
		string _Postcode;
		int _LocalityId;
		string _Locality;

		public int PKID {
			get { return _PKID; }
			set { _PKID = value; }
		}

		public int CompanyId {
			get { return _CompanyId; }
			set { _CompanyId = value; }
		}

		public string Company {
			get { return _Company; }
			set { _Company = value; }
		}

		public string Email {
			get { return _Email; }
			set { _Email = value; }
		}

		public int CategoryId {
			get { return _CategoryId; }
			set { _CategoryId = value; }
		}

		public string Category {
			get { return _Category; }
			set { _Category = value; }
		}

		public string[] SubCategories {
			get { return _SubCategories; }
			set { _SubCategories = value; }
		}

		public string Description {
			get { return _Description; }
			set { _Description = value; }
		}

		public string LogoUrl {
			get { return _LogoUrl; }
			set { _LogoUrl = value; }
		}

		public string DetailsUrl {
			get { return _DetailsUrl; }
			set { _DetailsUrl = value; }
		}

		public string EditUrl {
			get { return _EditUrl; }
			set { _EditUrl = value; }
		}

		public string[] Telephones {
			get { return _Telephones; }
			set { _Telephones = value; }
		}

		public bool ShowTelephone {
			get { return _ShowTelephone; }
			set { _ShowTelephone = value; }
		}

		public float Rating {
			get { return _Rating; }
			set { _Rating = value; }
		}

		public int UserId {
			get { return _UserId; }
			set { _UserId = value; }
		}

		public bool IsOwner {
			get { return _IsOwner; }
			set { _IsOwner = value; }
		}

		public string Status {
			get { return _Status; }
			set { _Status = value; }
		}

		public PhotoInfo[] Photos {
			get { return _Photos; }
			set { _Photos = value; }
		}

		public int RatingCount {
			get { return _RatingCount; }
			set { _RatingCount = value; }
		}

		public string Address1 {
			get { return _Address1; }
			set { _Address1 = value; }
		}

		public string Address2 {
			get { return _Address2; }
			set { _Address2 = value; }
		}

		public string Postcode {
			get { return _Postcode; }
			set { _Postcode = value; }
		}

		public int LocalityId {
			get { return _LocalityId; }
			set { _LocalityId = value; }
		}

		public string Locality {
			get { return _Locality; }
			set { _Locality = value; }
		}
	}
}
