/*
 * Calls a filtering activity must accept: opening and closing filters, reporting filter or sort
 * changes, and HomeFilter, animated by default.
 */
namespace mp.Activities
{
    public interface IFilterActivity
    {
        void CloseFilters();
        void CloseAndApplySort();
        void OpenFilterDrawer();
        void CloseFilterDrawer();
        void OnFlyoutClosed();

        void FiltersChanged();
        void SortChanged( long lSortValue );
        bool IsQuerySearch();

        void HomeFilter( bool animate = true );
    }
}
