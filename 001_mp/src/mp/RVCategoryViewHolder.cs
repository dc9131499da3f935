using Android.Content;
using AndroidX.RecyclerView.Widget;
using Android.Views;
using Android.Widget;
using mp;

namespace mp
{
    /// <summary>
    /// Category view holder for typical category items.
    /// </summary>
    public class RVCategoryViewHolder : RecyclerView.ViewHolder 
    {
        TextView mName;
        ImageView mImage;

        public TextView Name 
        {
            get
            {
                return mName;
            }
            set 
            {
                mName = value;
            }
        }

        public ImageView Image 
        {
            get
            {
                return mImage;
            }
            set 
            {
                mImage = value;
            }
        }
    }
}
