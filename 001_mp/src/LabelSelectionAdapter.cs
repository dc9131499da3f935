using System;
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Bumptech.Glide;
using mp;
using mp.Core.ViewModels;

partial class LabelSelectionAdapter : RecyclerView.Adapter
{
    bool selectionEnabled;
    int layoutResource;

    int defaultPayload;
    int updatePayload;

    /// <summary>
    /// Out-of-range positions are ignored.
    /// </summary>
    public void RemoveItem ( int position )
    {
        if (position >= 0 && position < items.Count) 
        {
            items.RemoveAt(position);
            NotifyItemRemoved(position);
        }
    }

    public void SetLabel ( int index, string label ) 
    {
        if ( index >= 0 && index < items.Count ) 
        {
            items [index].label = label;
            // The update payload lets the binder refresh only the label or selection instead of
            // the whole row.
            NotifyItemChanged ( index, updatePayload );
        }
    }

    public void ClearSelection ()
    {
        for (int index = 0; index < items.Count; ++index) 
        {
            items [index].selected = false;
        }

        // Clears every flag, then sends one range notification rather than one per row.
        NotifyItemRangeChanged (0, items.Count, updatePayload);
    }

    public void SelectItem ( int index )
    {
        // Has no bounds check, so an out-of-range index throws.
        items[index].selected = true;
        NotifyItemChanged (index, updatePayload);
    }

    public override void OnBindViewHolder (RecyclerView.ViewHolder viewHolder, int position)
    {
        // Forwards with a null payload, which the payload-aware overload takes as a full bind.
        OnBindViewHolder (viewHolder, position, null);
    }

    public override int ItemCount 
    {
        get {
            return items.Count;
        }
    }   

    IList<ImageDataModel> items;

    public event EventHandler<RVClickEventArgs> ItemClick;

    /// <summary>
    /// Keeps the given list, so photos the caller adds or removes show once it notifies.
    /// </summary>
    public LabelSelectionAdapter ( IList<ImageDataModel> photos, bool selectionEnabled )
    {
        items = photos;
        this.selectionEnabled = selectionEnabled;
        layoutResource = Resource.Layout.label_selection_row;
        defaultPayload = 0;
        updatePayload = 1;
    }

    public override RecyclerView.ViewHolder OnCreateViewHolder ( ViewGroup parent, int viewType )
    {
        View v = LayoutInflater.From ( parent.Context ).Inflate ( layoutResource, parent, false );
        return new PhotoViewHolder ( v, OnClick );
    }

    /// <summary>
    /// The update payload refreshes only the label and the selection mark; a full bind (no
    /// payload, or the default one) loads the photo too, from the server once it is uploaded.
    /// </summary>
    public override void OnBindViewHolder ( RecyclerView.ViewHolder viewHolder, int position, IList<Java.Lang.Object> payloads )
    {
        PhotoViewHolder vh = viewHolder as PhotoViewHolder;
        ImageDataModel photo = items [position];

        if ( payloads == null || !payloads.Contains ( updatePayload ) || payloads.Contains ( defaultPayload ) )
            Glide.With ( vh.ItemView.Context ).Load ( photo.onserver ? photo.url : photo.path ).Into ( vh.Image );

        vh.Label.Text = photo.label;
        vh.Label.Visibility = string.IsNullOrWhiteSpace ( photo.label ) ? ViewStates.Gone : ViewStates.Visible;
        // The mark shows only while selection is enabled.
        vh.CheckMark.Visibility = selectionEnabled && photo.selected ? ViewStates.Visible : ViewStates.Gone;
    }

    void OnClick ( RVClickEventArgs args ) => ItemClick?.Invoke ( this, args );

    /// <summary>
    /// One photo tile: the photo, its label and the selection mark.
    /// </summary>
    class PhotoViewHolder : RecyclerView.ViewHolder
    {
        public ImageView Image;
        public TextView Label;
        public ImageView CheckMark;

        public PhotoViewHolder ( View v, Action<RVClickEventArgs> clickAction ) : base ( v )
        {
            Image = v.FindViewById<ImageView> ( Resource.Id.image );
            Label = v.FindViewById<TextView> ( Resource.Id.image_text );
            CheckMark = v.FindViewById<ImageView> ( Resource.Id.checked_mark );
            // The position is read when the tap happens, so it is current after removals.
            v.Click += (sender, e) => clickAction ( new RVClickEventArgs { View = v, Position = AdapterPosition } );
        }
    }
}
