/*
 * List entry contract giving an item id, a view type number and an image URL.
 */
namespace mp.Core.ViewModels
{
    public interface IListItem
    {
        long GetItemId();
        int GetViewType();
        string GetImageUrl();
    }
}
