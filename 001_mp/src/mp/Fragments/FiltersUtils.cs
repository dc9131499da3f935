using mp.Core.Models;

namespace mp.Fragments
{
    /// <summary>
    /// What the listing filters page reads off the filters to choose its rows.
    /// </summary>
    public static class FiltersUtils
    {
        /// <summary>
        /// Section 3 (property: lets and sales) is searched as a service; any other section, or
        /// none, as products.
        /// </summary>
        public static bool IsNotFServiceSearch(PageFilters filters)
        {
            return filters.SectionId != 3;
        }

        /// <summary>
        /// -1 means no category.
        /// </summary>
        public static bool IsCategorySelected(PageFilters filters)
        {
            return filters.CategoryId != -1;
        }

        public static int GetValueInt(long value)
        {
            return (int)value;
        }
    }
}
