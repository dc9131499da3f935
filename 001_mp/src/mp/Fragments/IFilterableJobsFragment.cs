using mp.Core.Models;

namespace mp.Fragments
{
    /// <summary>
    /// A list of jobs that the filter drawer filters: the drawer shows the jobs filters for it.
    /// </summary>
    public interface IFilterableJobsFragment
    {
        /// <summary>
        /// The list's own filters, which the jobs filters page edits.
        /// </summary>
        PageFiltersJobs JobFilters { get; }
    }
}
