/*
 * Groups the lists a home screen fills: jobs, featured and recent items, and categories described
 * by CategoryInfo records.
 */
using System.Collections.Generic;
using RalmeMex;

namespace mp.Core.ViewModels
{
	public class CategoryInfo
	{
		public long ID;
		public long SectionID;
		public string SectionType;
		public string Name;
	}

	public class HomeViewModel
	{
		List<JobItemModel> jobs;
		List<ListItemModel> featured, recent;
		List<CategoryInfo> categories;

		public HomeViewModel()
		{
			Jobs = new List<JobItemModel>();
			Featured = new List<ListItemModel>();
			Recent = new List<ListItemModel>();
			Categories = new List<CategoryInfo>();
		}


		public List<CategoryInfo> Categories {
			get{ return categories; }
			set{ categories = value; }
		}
		public List<JobItemModel> Jobs {
			get{ return jobs; }
			set{ jobs = value; }
		}
		public List<ListItemModel> Featured {
			get{ return featured; }
			set{ featured = value; }
		}
		public List<ListItemModel> Recent {
			get{ return recent; }
			set{ recent = value; }
		}
	}
}
