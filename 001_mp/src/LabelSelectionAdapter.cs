using System;
using Android.Views;
using AndroidX.RecyclerView.Widget;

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
}
