/*
 * Pairs an integer Id with a Name; a new instance has Id 0 and Name null.
 */
namespace RalmeMex
{
	public class Country
	{
		public Country ()
		{
		}

		private int _Id;
		private string _Name;

		public int Id {
			get { return _Id; }
			set { _Id = value; }
		}

		public string Name {
			get { return _Name; }
			set { _Name = value; }
		}

	}
}
