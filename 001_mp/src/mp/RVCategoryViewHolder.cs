using System;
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

        /// <summary>
        /// The position is read when the click fires, so it is current after moves.
        /// </summary>
        public RVCategoryViewHolder ( View itemView, Action<RVClickEventArgs> clickListener ) : base ( itemView ) 
        {
            mName = itemView.FindViewById<TextView> ( Resource.Id.name );
            mImage = itemView.FindViewById<ImageView> ( Resource.Id.image );
            itemView.Click += (sender, e) => clickListener ( new RVClickEventArgs { View = itemView, Position = AdapterPosition } );
        }
    }
}
