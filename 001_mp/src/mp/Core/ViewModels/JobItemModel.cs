/*
 * Display row for one job listing, built either from raw values or from a JobItem response. Both
 * filling constructors start with the Horizontal layout and no section heading. GetItemId,
 * GetViewType and GetImageUrl expose the key, the layout and the logo for IListItem.
 */
using System;
using RalmeMex;
using mp.Core.Models;

namespace mp.Core.ViewModels
{
	public class JobItemModel : IListItem
	{
		#region Properties

		public long PKID;
		public string Title;
		public string Desc;
		public string Logo;
		public string Company;
		public string Locality;
		public string ContactNo;

		/// <summary>
		/// GetViewType casts these to ints in declared order (0, 1, 2), so reordering changes what
		/// callers receive; JobsViewModel.SetHeadings swaps Horizontal for Horizontal_WithHeading.
		/// </summary>
		public enum JobViewType
		{
			Horizontal,
			SmallCarousel,
			Horizontal_WithHeading
		}
		public JobViewType ViewType;

		//----

		public DateTime DateAdded;

		//----

		public bool IsFirstInSection;

		#endregion

		//----

		public long GetItemId()
		{
			return PKID;
		}

		//--------------------------------

		public int GetViewType()
		{
			return (int)ViewType;
		}

		//--------------------------------

		public string GetImageUrl()
		{
			return Logo;
		}

		//--------------------------------

		public JobItemModel()
		{
			IsFirstInSection = false;
		}

		//--------------------------------

		public JobItemModel(long pkid, string title, string desc, string logo, string company, string locality, string contactno)
		{
			PKID = pkid;

			Title = title;
			Desc = desc;
			Logo = logo;

			Company = company;
			Locality = locality;
			ContactNo = contactno;

			ViewType = JobViewType.Horizontal;

			IsFirstInSection = false;
		}

		//--------------------------------

		public JobItemModel(JobItem li)
		{
			PKID = li.PKID;

			Title = li.Title;
			Desc = li.Description;
			Logo = li.LogoUrl;

			Company = li.Company;
			Locality = li.Locality;
			ContactNo = li.ContactNumber;

			ViewType = JobViewType.Horizontal;

			// If the string fails to parse, TryParse sets DateAdded to DateTime.MinValue, so such
			// items group together under one heading in SetHeadings.
			DateTime.TryParse(li.DateAdded, out DateAdded);

			IsFirstInSection = false;
		}
	}
}
