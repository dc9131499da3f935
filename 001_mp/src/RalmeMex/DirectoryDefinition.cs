/*
 * Describes a directory entry as input for creation or editing, with DataAnnotations attributes
 * marking the members a validator checks. The constructor gives every string and array an empty
 * value, leaving Logo null and LogoAction at the zero value of ELogoAction.
 */
using System.ComponentModel.DataAnnotations;

namespace RalmeMex
{
	public class DirectoryDefinition
	{
		public DirectoryDefinition ()
		{
			_SubCategories = new int[0];
			_Photos = new string[0];
			// RequiredAttribute rejects empty or whitespace strings by default, so these empty
			// defaults make CompanyName, Email, Telephone and Description fail validation until
			// real values are set.
			_Description = "";
			_CompanyName = "";
			_Email = "";
			_Telephone = "";
			_PKID = 0;
			_LocalityId = 0;
			_CompanyId = 0;
			_CategoryId = 0;
		}

		int _PKID;
		int _CompanyId;
		string _CompanyName;
		string _Email;
		string _Telephone;
		int _LocalityId;
		int _CategoryId;
		int[] _SubCategories;

		string _Description;
		string[] _Photos;
		string _Logo;
		ELogoAction _LogoAction;

		public int PKID {
			get { return _PKID; }
			set {_PKID= value; }
		}
	
		[Required]
		public int CompanyId {
			get { return _CompanyId; }
			set { _CompanyId = value; }
		}

		[Required]
		public string CompanyName {
			get { return _CompanyName; }
			set { _CompanyName = value; }
		}

		[Required]
		public string Email {
			get { return _Email; }
			set { _Email = value; }
		}

		[Required]
		public string Telephone {
			get { return _Telephone; }
			set { _Telephone = value; }
		}

		[Required]
		public int LocalityId {
			get { return _LocalityId; }
			set { _LocalityId = value; }
		}

		[Required]
		public int CategoryId {
			get { return _CategoryId; }
			set { _CategoryId = value; }
		}

		/// <summary>
		/// RequiredAttribute checks an array only for null, so the empty default array passes
		/// validation.
		/// </summary>
		[Required]
		public int[] SubCategories {
			get { return _SubCategories; }
			set { _SubCategories = value; }
		}

[Required]
		public string Description {
			get { return _Description; }
			set { _Description = value; }
		}

		public string[] Photos {
			get { return _Photos; }
			set { _Photos = value; }
		}

		public string Logo {
			get { return _Logo; }
			set { _Logo = value; }
		}

		public ELogoAction LogoAction {
			get { return _LogoAction; }
			set { _LogoAction = value; }
		}
	}
}
