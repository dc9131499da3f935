using System;
using Android.Content;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using mp;
using mp.Core.ViewModels;

/// <summary>
/// A section of listing rows: title, description, price and image, with the watch icon and the
/// selection box when the section shows them. A tap on a row goes to ItemClick or, while the box
/// shows, selects or unselects the listing's id (GetIds); a tap on the watch icon watches or
/// unwatches the listing as the details' watch button does.
/// </summary>
class ListingSection : PagedAdapter<ListItemModel>
{
    readonly Context context;
    readonly bool showWatch;
    bool showChecks;

    public event EventHandler<RVClickEventArgs> ItemClick;

    /// <summary>
    /// A row's selection box was ticked or cleared; GetIds already holds the change.
    /// </summary>
    public event EventHandler<RVSelectEventArgs> ItemSelect;

    public ListingSection ( Context context, bool showWatch, bool showChecks ) : base ()
    {
        this.context = context;
        this.showWatch = showWatch;
        this.showChecks = showChecks;
    }

    /// <summary>
    /// Shows or hides the rows' selection boxes from the next bind.
    /// </summary>
    public void SetShowChecks ( bool show )
    {
        showChecks = show;
    }

    public override RecyclerView.ViewHolder OnCreateViewHolder ( ViewGroup parent, int viewType )
    {
        var row = LayoutInflater.From (context).Inflate (Resource.Layout.rvitems_row, parent, false);
        // A long press does nothing in a section.
        return new RVItemsAdapterViewHolder (row, OnSelect, e => ItemClick?.Invoke (this, e), e => { }, OnWatch);
    }

    public override void OnBindViewHolder ( RecyclerView.ViewHolder holder, int position )
    {
        ListItemModel item;
        if ( !TryGetItem (position, out item) )
            return;

        var vh = (RVItemsAdapterViewHolder)holder;
        vh.Title.Text = item.Title;
        vh.Desc.Text = item.Desc;
        vh.Price.Text = item.Price;
        vh.PriceSuffix.Text = item.PriceSuffix;
        vh.Image.LoadImage (item.Image);
        // Any state but 0 and 1 hides both watch icons.
        vh.SetWatched (showWatch ? ( item.IsWatched ? 1 : 0 ) : -1);
        vh.SelectionBox.SetVisibleOrGone (showChecks);
        vh.SelectionBox.Checked = selectAll || ItemIds.Contains (item.PKID);
    }

    void OnSelect ( RVSelectEventArgs e )
    {
        long id = GetItemId (e.Position);
        ItemIds.Remove (id);
        if ( e.Selected )
            ItemIds.Add (id);
        ItemSelect?.Invoke (this, e);
    }

    void OnWatch ( RVSelectEventArgs e )
    {
        ListItemModel item;
        if ( TryGetItem (e.Position, out item) )
        {
            item.IsWatched = e.Selected;
            mp.Fragments.ItemDetailsFragment.SetWatch (context, item.PKID, e.Selected);
        }
    }
}
