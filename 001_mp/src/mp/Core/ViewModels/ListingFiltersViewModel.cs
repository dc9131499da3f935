/*
 * Holds state for a filters screen: its title, the kind of filters and whether it is the home
 * filter; it has no logic of its own.
 */
using RalmeMex;

namespace mp.Core.ViewModels
{
	public class ListingFiltersViewModel
	{
		#region Properties

		//----

		bool isHomeFilter;
		public bool IsHomeFilter
		{ get { return isHomeFilter; } set { isHomeFilter = value; } }

		//----

		string title;
		public string Title
		{ get { return title; } set { title = value; } }

		EFiltersType filtersType;
		public EFiltersType FiltersType
		{ get { return filtersType; } set { filtersType = value; } }

		//----

		#endregion
	}
}
