/*
 * View holder for an item-image row that looks up no child views and only wires taps and long
 * presses. Each event builds an args object with the row view and the AdapterPosition read at that
 * moment. It passes that object to the matching callback.
 */
using System;
using Android.Content;
using AndroidX.RecyclerView.Widget;
using Android.Graphics;
using Android.Views;
using Android.Widget;

namespace mp
{
    /// <summary>
    /// The RecyclerView view holder for item images.
    /// </summary>
    public class RVItemImagesAdapterViewHolder : RecyclerView.ViewHolder 
    {
        public RVItemImagesAdapterViewHolder ( View itemView, Action<RVItemDetailsImagesAdapterClickEventArgs> clickListener, Action<RVItemDetailsImagesAdapterClickEventArgs> longClickListener ) : base ( itemView ) 
        {
            itemView.Click += (sender, e) => clickListener ( new RVItemDetailsImagesAdapterClickEventArgs { View = itemView, Position = AdapterPosition } );
            itemView.LongClick += (sender, e) => longClickListener ( new RVItemDetailsImagesAdapterClickEventArgs { View = itemView, Position = AdapterPosition } );
        }
    }
}
