/*
 * Reports the outcome of a create or update: a success flag, an error text, the record's long key
 * and validation results.
 */
namespace RalmeMex
{
	public class CreateOrUpdateResult
	{
		public CreateOrUpdateResult ()
		{
			// Only ValidationResults is initialised, so Error starts null, Success false and PKID
			// 0.
			ValidationResults = new ValidateResults ();
		}

		private bool _Success;
		private string _Error;
		private long _PKID;
		private ValidateResults _ValidationResults;

		public bool Success {
			get { return _Success;}
			set { _Success = value;}
		}
		public string Error {
			get { return _Error;}
			set { _Error = value;}
		}

		public long PKID {
			get { return _PKID; }
			set { _PKID = value; }
		}

		public ValidateResults ValidationResults {
			get { return _ValidationResults; }
			set { _ValidationResults = value; }
		}

	}
}
