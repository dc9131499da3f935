/*
 * Wraps one page of directory results with category labels, a total count and the indexes of the
 * first and last items shown.
 */
namespace RalmeMex
{
	public class DirectoryResults
	{
		public DirectoryResults ()
		{
			_CategoryTitle = "";
			_CategoryName = "";
			_TotalResults = 0;
			_FirstResult = 0;
			// With FirstResult 0 and LastResult -1, the inclusive span LastResult - FirstResult +
			// 1 is 0, which matches the empty Items array.
			_LastResult = -1;
			_Items = new DirectoryItem[0];
		}

		string _CategoryTitle;
		string _CategoryName;
		int _TotalResults;
		int _FirstResult;
		int _LastResult;
		DirectoryItem[] _Items;

		public string CategoryTitle {
			get { return _CategoryTitle; }
			set { _CategoryTitle = value; }
		}

		public string CategoryName {
			get { return _CategoryName; }
			set { _CategoryName = value; }
		}

		public int TotalResults {
			get { return _TotalResults; }
			set { _TotalResults = value; }
		}

		public int FirstResult {
			get { return _FirstResult; }
			set { _FirstResult = value; }
		}

		public int LastResult {
			get { return _LastResult; }
			set { _LastResult = value; }
		}

		public DirectoryItem[] Items {
			get { return _Items; }
			set { _Items = value; }
		}
	}
}
