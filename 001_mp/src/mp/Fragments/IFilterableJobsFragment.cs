namespace mp.Fragments
{
    /// <summary>
    /// A list of jobs that the filter drawer filters: the drawer shows the jobs filters for it.
    /// </summary>
    public interface IFilterableJobsFragment
    {
    }
}
