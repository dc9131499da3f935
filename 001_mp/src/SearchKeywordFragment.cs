using Android.Widget;
using System;
using System.Collections.Generic;

/// <summary>
/// Holder for one row's views, tagged with the row position it was bound to.
/// </summary>
internal class ItemViewHolder : Java.Lang.Object
{
    int _index;
    TextView txtText, txtSubText;
    ImageView imgIcon, imgChecked;

    public int Position { get { return _index; } set { _index = value; } }
    public TextView TitleView { get { return txtText; } set { txtText = value; } }
    public TextView SubtitleView { get { return txtSubText; } set { txtSubText = value; } }
    public ImageView IconView { get { return imgIcon; } set { imgIcon = value; } }
    public ImageView BadgeView { get { return imgChecked; } set { imgChecked = value; } }

    public ItemViewHolder(int idx)
    {
        Position = idx;
    }
}

internal partial class SelectionAdapter : BaseAdapter
{
    Android.Content.Context ctx;

    public event EventHandler SelectionChanged;

    List<int> _resids;
    int index, subix, iconix;

    public override Java.Lang.Object GetItem(int position)
    {
        return null;
    }

    public override long GetItemId(int position)
    {
        return 0;
    }

    public override int Count
    {
        // Throws until _resids is assigned.
        get { return _resids.Count; }
    }
}
