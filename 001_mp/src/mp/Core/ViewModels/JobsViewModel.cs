/*
 * Holds the loaded job rows with their paging and filter parameters, and marks where each day's
 * group of jobs begins so the list can show date headings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using RalmeMex;
using mp.Core.Models;

namespace mp.Core.ViewModels
{
	public class JobsViewModel
	{
		#region Fields
		public List<JobItemModel> Listings;
		/// <summary>
		/// The page of results asked for next, and the filters of the search.
		/// </summary>
		public PageParams pp = new PageParams();
		public PageFiltersJobs pf = new PageFiltersJobs();
		#endregion

		#region Properties
		public bool EndOfListReached;
		#endregion

		public JobsViewModel()
		{
			Listings = new List<JobItemModel>();
		}

		//----

		public void ClearListings()
		{
			Listings.Clear();

			EndOfListReached = false;
		}

		//----

		public void SetHeadings(int startFrom)
		{
			for (int i = startFrom; i < Listings.Count(); ++i)
			{
				// Compares calendar days only, so with days A, A, B, items 0 and 2 start sections.
				// Passing the first new index after appending checks it against the last old item.
				// Flags are only ever set, never cleared.
				if (i == 0 || Listings[i].DateAdded.Date != Listings[i - 1].DateAdded.Date)
				{
					Listings[i].IsFirstInSection = true;
					if (Listings[i].ViewType == JobItemModel.JobViewType.Horizontal)
					{
						Listings[i].ViewType = JobItemModel.JobViewType.Horizontal_WithHeading;
					}
				}
			}
		}
	}
}
