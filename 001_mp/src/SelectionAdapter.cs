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

    /// <summary>
    /// The users shown, one a row.
    /// </summary>
    internal List<mp.Libs.SelectUserInfo> Items { get; private set; }

    /// <summary>
    /// The positions of the rows shown as checked.
    /// </summary>
    internal List<int> Checked { get; private set; }

    public SelectionAdapter(Android.Content.Context context)
    {
        ctx = context;
    }

    /// <summary>
    /// Every row is made from rowLayoutId (one entry of _resids per item); selected lists the positions
    /// first shown as checked.
    /// </summary>
    public void SetData(List<mp.Libs.SelectUserInfo> items, List<int> selected, int rowLayoutId)
    {
        Items = items;
        Checked = new List<int>(selected ?? new List<int>());
        _resids = items.ConvertAll(x => rowLayoutId);
        NotifyDataSetChanged();
    }

    /// <summary>
    /// A row shows the name, the comment, the picture and a check mark when it is checked. Tapping a row
    /// makes it the one checked row and raises SelectionChanged.
    /// </summary>
    public override Android.Views.View GetView(int position, Android.Views.View convertView, Android.Views.ViewGroup parent)
    {
        var row = convertView;
        ItemViewHolder holder;
        if (row == null)
        {
            row = Android.Views.LayoutInflater.From(ctx).Inflate(_resids[position], parent, false);
            holder = new ItemViewHolder(position)
            {
                TitleView = row.FindViewById<TextView>(mp.Resource.Id.text),
                SubtitleView = row.FindViewById<TextView>(mp.Resource.Id.caption),
                IconView = row.FindViewById<ImageView>(mp.Resource.Id.image),
                BadgeView = row.FindViewById<ImageView>(mp.Resource.Id.checked_mark)
            };
            row.Tag = holder;
            row.Click += (sender, e) => Check(holder.Position);
        }
        else
        {
            holder = (ItemViewHolder)row.Tag;
            holder.Position = position;
        }

        var item = Items[position];
        holder.TitleView.Text = item.DisplayName;
        holder.SubtitleView.Text = item.Comment;
        mp.Extensions.LoadImage(holder.IconView, item.PictureUrl, mp.Libs.Helpers.NoProfileImage, mp.Libs.Helpers.NoProfileImage, false, true);
        holder.BadgeView.Visibility = Checked.Contains(position) ? Android.Views.ViewStates.Visible : Android.Views.ViewStates.Invisible;
        return row;
    }

    private void Check(int position)
    {
        Checked.Clear();
        Checked.Add(position);
        NotifyDataSetChanged();
        SelectionChanged?.Invoke(this, EventArgs.Empty);
    }
}
