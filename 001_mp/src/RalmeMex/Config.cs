/*
 * Holds display and listing settings, with defaults set in the constructor through the public
 * properties: all three banner flags off, home-page counts of 10, 10, 6 and 50, both
 * property-listing rules off, and an empty ad-unit map. Each property only reads or writes its
 * backing field and checks no range, so a negative count is stored as given.
 */
using System.Collections.Generic;

namespace RalmeMex
{
	public class Config
	{
		public Config ()
		{
			ShowJobsBanner1 = false;
			ShowJobsBanner2 = false;
			ShowJobsBanner3 = false;
			HomeFeaturedJobs = 10;
			HomeFeaturedListings = 10;
			HomeQuickLinks = 6;
			HomeRecent = 50;
			PropertyAgentsRestricted = false;
			PropertySellerTypeRequired = false;

			// Starts empty so lookups can run before any entry is added; the Dictionary indexer
			// throws KeyNotFoundException for a missing key, while TryGetValue returns false.
			AdUnits = new Dictionary<string, string> ();
		}

		bool _ShowJobsBanner1;
		bool _ShowJobsBanner2;
		bool _ShowJobsBanner3;

		int _HomeFeaturedJobs;
		int _HomeFeaturedListings;
		int _HomeQuickLinks;
		int _HomeRecent;

		bool _PropertyAgentsRestricted;
		bool _PropertySellerTypeRequired;

		Dictionary<string, string> _AdUnits;

		public bool ShowJobsBanner1 {
			get { return _ShowJobsBanner1; }
			set { _ShowJobsBanner1 = value; }
		}
		public bool ShowJobsBanner2 {
			get { return _ShowJobsBanner2; }
			set { _ShowJobsBanner2 = value; }
		}
		public bool ShowJobsBanner3 {
			get { return _ShowJobsBanner3; }
			set { _ShowJobsBanner3 = value; }
		}

		public int HomeFeaturedJobs {
			get { return _HomeFeaturedJobs; }
			set { _HomeFeaturedJobs = value;}
		}
		public int HomeFeaturedListings {
			get { return _HomeFeaturedListings; }
			set { _HomeFeaturedListings = value; }
		}
		public int HomeQuickLinks {
			get { return _HomeQuickLinks; }
			set { _HomeQuickLinks = value; }
		}
		public int HomeRecent {
			get { return _HomeRecent; }
			set { _HomeRecent = value; }
		}

		public bool PropertyAgentsRestricted {
			get { return _PropertyAgentsRestricted; }
			set { _PropertyAgentsRestricted = value; }
		}
		public bool PropertySellerTypeRequired {
			get { return _PropertySellerTypeRequired; }
			set { _PropertySellerTypeRequired = value; }
		}

		/// <summary>
		/// The setter replaces the whole map and accepts null.
		/// </summary>
		public Dictionary<string, string> AdUnits {
			get { return _AdUnits; }
			set { _AdUnits = value; }
		}

	}
}
