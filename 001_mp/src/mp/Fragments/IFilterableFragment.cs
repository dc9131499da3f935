/*
 * Callbacks a fragment receives when filters or sort change, or filters close.
 */
namespace mp.Fragments
{
    public interface IFilterableFragment
    {
        void FiltersChanged();
        void SortChanged( long lSortValue );
        void FiltersClosed();
    }
}
