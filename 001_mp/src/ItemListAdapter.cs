using System;
using Android.Runtime;
using Android.Widget;
using Android.Content;
using Android.Views;
using Android.Graphics;

partial class ItemListAdapter : BaseAdapter
{
    Context context;

    bool selectionEnabled;

    int layoutResource;
    int highlightColor;
    int textColor;

    LayoutInflater inflater;

    public override Java.Lang.Object GetItem (int position)
    {
        return mLocations [position].JavaCast<Java.Lang.Object> ();
    }

    public override long GetItemId (int position)
    {
        return mLocations [position].GetId ();
    }

    public override int Count => mLocations.Count;

    /// <summary>
    /// Sets the flag without clearing other selections or notifying.
    /// </summary>
    void MarkSelected (int index)
    {
        mLocations [index].Selected = true;
    }

    /// <summary>
    /// The integer values 0 and 1 are part of the contract for callers that pass the raw number.
    /// </summary>
    public enum SelectionMode2 : int 
    {
        Disabled = 0,
        Enabled = 1
    }
}
