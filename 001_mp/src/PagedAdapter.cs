/*
 * Base for paged RecyclerView adapters. It keeps a list of data items, a list of selected ids with
 * a select-all flag, and optional separator and footer rows. Once ConfigureSeparators has run,
 * adapter positions and data indexes differ and must be converted with GetDataIndex and
 * GetAdapterIndex. The footer sits after every data and separator row. Items are set or appended
 * without notifications, while the id methods notify every row with PayloadIdsChanged. Subclasses
 * supply view creation and binding.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using AndroidX.RecyclerView.Widget;
using Android.Views;
using mp;
using mp.Core.ViewModels;

abstract class PagedAdapter<T0> : RecyclerView.Adapter where T0 : IListItem
{
    public const int PayloadIdsChanged = 1;
    public const int PayloadSelectionChanged = 2;

    /// <summary>
    /// Data rows between one separator and the next. Zero, the starting value, turns separators
    /// off, so positions and data indexes match one to one.
    /// </summary>
    int _headersPerScreen;
    /// <summary>
    /// Adapter position of the first separator, so exactly this many data rows come before it.
    /// </summary>
    int _headerInterval;
    protected int LoadingViewType;
    protected int SeparatorViewType;
    protected bool SeparatorsEnabled;
    protected bool FooterShown;
    protected int FooterViewType;
    protected int FooterIndex;
    protected List<T0> Items;
    /// <summary>
    /// Ids of the selected items. SelectAllIds empties this list and lets selectAll stand for every
    /// item instead.
    /// </summary>
    protected List<long> ItemIds;
    protected bool HasMore;
    protected bool selectAll;

    public override int ItemCount
    {
        get 
        {
            return Items.Count + SeparatorCount + ( FooterShown ? 1 : 0 );
        }
    }

    public int TotalCount 
    {
        get
        {
            return Items.Count + SeparatorCount;
        }
    }

    public int DataCount 
    {
        get
        {
            return Items.Count;
        }
    }

    /// <summary>
    /// With interval 3 and 10 per screen, 25 items give (25 - 3) / 10 + 1 = 3 separators, at
    /// positions 3, 14 and 25. With 3 or fewer items there are none.
    /// </summary>
    public int SeparatorCount 
    {
        get
        {
            int result = 0;

            if ( _headersPerScreen > 0 && Items.Count > _headerInterval )
            {
                result = ( Items.Count - _headerInterval ) / _headersPerScreen + 1;
            }
                
            return result;
        }
    }

    public PagedAdapter () : base ()
    {
        Items = new List<T0> ();
        ItemIds = new List<long>();
        HasMore = false;

        _headersPerScreen = 0;
        _headerInterval = 0;

        SeparatorsEnabled = false;
        LoadingViewType = 0;

        FooterShown = false;
        FooterViewType = 0;
        FooterIndex = 0;

        selectAll = false;
    }

    public void ConfigureSeparators ( int headerInterval, int headersPerScreen, int footerPosition, int headerViewType = 100 )
    {
        _headerInterval = headerInterval;
        _headersPerScreen = headersPerScreen;
        LoadingViewType = headerViewType;
        // The separator rows take the header view type, like the loading rows.
        SeparatorViewType = headerViewType;
        SeparatorsEnabled = true;

        // A count below one becomes 10, so separators are always spaced once this method has run.
        if ( _headersPerScreen < 1 )
            _headersPerScreen = 10;
    }

    public void ConfigureFooter ( bool useFooter, int footerResourceId, int footerViewType = 101 )
    {
        FooterIndex = footerResourceId;
        FooterViewType = footerViewType;
        SetFooterShown (useFooter);
    }

    public void SetFooterShown ( bool useFooter )
    {
        // Notifies only on a real change. In both directions the footer's index is TotalCount, the
        // row just after all data and separators.
        if ( FooterShown != useFooter )
        {
            FooterShown = useFooter;
            if (FooterShown) 
            {
                NotifyItemInserted (this.TotalCount);
            } 
            else 
            {
                NotifyItemRemoved (this.TotalCount);
            }
        }
    }

    public bool IsSeparatorPosition (int headerPosition)
    {
        // Separators repeat every headersPerScreen + 1 positions from the interval. With 3 and 10,
        // that is positions 3, 14, 25 and so on.
        if (_headersPerScreen > 0 && headerPosition >= _headerInterval && ( headerPosition - _headerInterval ) % ( _headersPerScreen + 1 ) == 0)
            return true;

        return false;
    }

    public int GetDataIndex (int dataPosition)
    {
        if ( IsSeparatorPosition(dataPosition) )
            return -1;

        if ( _headersPerScreen > 0 && dataPosition >= _headerInterval )
            dataPosition -= ( ( dataPosition - _headerInterval ) / ( _headersPerScreen + 1 ) ) + 1;

        return dataPosition;
    }

    public int GetAdapterIndex ( int dataPosition )
    {
        if ( _headersPerScreen > 0 && dataPosition >= _headerInterval )
            dataPosition += ( ( dataPosition - _headerInterval ) / ( _headersPerScreen ) ) +1;

        return dataPosition;
    }

    /// <summary>
    /// Sends no change notification, so the caller must notify after replacing the list.
    /// </summary>
    public void SetItems ( Context context, List<T0> data, List<long> selectedData = null, bool selectAll = false, bool downloadImages = false )
    {
        Items.Clear ();
        Items.AddRange (data);

        ItemIds.Clear ();
        if ( selectedData != null )
            ItemIds.AddRange (selectedData);

        this.selectAll = selectAll;

        if ( downloadImages )
            PreloadImages ( context, data );
    }   

    public void AddItems ( Context context, List<T0> data, bool downloadImages = false )
    {
        Items.AddRange (data);

        if ( downloadImages )
            PreloadImages ( context, data );
    }

    public bool TryGetItem ( int position, out T0 item )
    {
        // Returns false, with the default item, for a separator (-1) or any position that maps
        // outside Items, such as the footer.
        int clean_position = GetDataIndex (position);

        if ( clean_position >= 0 && clean_position < Items.Count )
        {
            item = Items [clean_position];
            return true;
        }

        item = default (T0);
        return false;
    }

    /// <summary>
    /// The item's own id, or -1 for a separator, footer or out-of-range position.
    /// </summary>
    public override long GetItemId ( int position )
    {
        T0 item;
        return TryGetItem (position, out item) ? item.GetItemId () : -1;
    }

    public void AppendItems ( List<T0> downloadData )
    {
        Items.AddRange (downloadData);
    }

    public void ReplaceItem (int position, T0 item)
    {
        // Position is a data index and is converted only for the notification. An index out of
        // range throws from the list indexer before any notification.
        Items [position] = item;
        int index = GetAdapterIndex (position);
        if ( index >= 0 )
            NotifyItemChanged (index);
    }

    void PreloadImages ( Context context, List<T0> data ) 
    {
        if ( !context.IsSafe () ) return;
        data.ForEach ( element => 
        {
        });
    }

    public void ClearItems ()
    {
        // Only the items are cleared; the selected ids and selectAll are kept.
        Items.Clear ();
        NotifyDataSetChanged ();
    }

    public List<long> GetIds ()
    {
        // Returns a copy, so the caller cannot change the adapter's ids through it.
        return new List<long> (ItemIds);
    }

    public int GetIdCount ()
    {
        return ItemIds.Count;
    }

    public void ClearIds ()
    {
        ItemIds.Clear ();
        selectAll = false;
        NotifyItemRangeChanged (0, ItemCount, PayloadIdsChanged);
    }

    public void SetIds ( List<long> ids )
    {
        ItemIds.Clear ();
        selectAll = false;
        // Copies the given list, so the caller's later changes don't reach the adapter. A null
        // list throws from the List constructor.
        ItemIds = new List<long> (ids);
        NotifyItemRangeChanged (0, ItemCount, PayloadIdsChanged);
    }

    public void SelectAllIds ()
    {
        ItemIds.Clear ();
        selectAll = true;
        NotifyItemRangeChanged (0, ItemCount, PayloadIdsChanged);
    }

    public void RebuildIds ()
    {
        // Selects every loaded item by its id and leaves selectAll as it was.
        ItemIds = Enumerable.Select (Items, r => r.GetItemId ()).ToList ();
        NotifyItemRangeChanged (0, ItemCount, PayloadIdsChanged);
    }

    public void SetHasMore ( bool selectAll )
    {
        HasMore = selectAll;
    }

    public int FindItemIndex ( long id )
    {
        // Returns the data index of the first item with this id, or -1. Convert it with
        // GetAdapterIndex before notifying.
        return Items.FindIndex (x => x.GetItemId () == id);
    }

    protected bool IsLoadingViewType ( int viewType )
    {
        // Both type fields start at 0, so these checks also need the matching flag before a view
        // type counts as loading or footer.
        if (viewType == LoadingViewType && SeparatorsEnabled) return true;

        return false;
    }

    protected bool IsFooterViewType ( int viewType )
    {
        if (viewType == FooterViewType && FooterShown) return true;

        return false;
    }

    public abstract override void OnBindViewHolder (RecyclerView.ViewHolder holder, int position);

    public abstract override RecyclerView.ViewHolder OnCreateViewHolder (ViewGroup parent, int viewType);
}
