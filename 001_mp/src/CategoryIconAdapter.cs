using Android.Views;
using AndroidX.RecyclerView.Widget;

class CategoryIconAdapter : RecyclerView.Adapter
{
    int currentIndex;

    /// <summary>
    /// Maps a colour name to a drawable resource id. Any unmatched colour, including null, falls
    /// through to the last id.
    /// </summary>
    int GetIconBackground ( string Color ) 
    {
        if (Color == StringLookup.GetString(12627)) 
        {
            return 2131230821;
        } 
        else if (Color == StringLookup.GetString(12639)) 
        {
            return 2131230817;
        } 
        else if (Color == StringLookup.GetString(12635)) 
        {
            return 2131230820;
        }
        else
        {
            return 2131230818;
        }
    }
}
