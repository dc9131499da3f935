/*
 * Host that shows filter pages by title and tag, returns home and hears flyout closes.
 */
namespace mp.Fragments
{
    public interface IFilterContainer
    {
        void ShowFilterPage( BaseFragment p, string title, string tag, bool animate );
        void HomeFilter( bool animate );
        void FlyoutClosed();
    }
}
