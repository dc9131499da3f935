/*
 * Shows one RecyclerView row per category. Each row inflates rvcategory_row, shows the category's
 * name, and gets an icon background picked from its SectionType string. Each view holder is handed
 * a callback that raises this adapter's ItemClick, so subscribers receive the tapped row's view
 * and position.
 */
using System;
using System.Collections.Generic;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using mp;
using mp.Core.ViewModels;

class CategoryIconAdapter : RecyclerView.Adapter
{
    int currentIndex;

    /// <summary>
    /// Checks the type against three looked-up strings in turn. Any other value, null included,
    /// falls through to the default background.
    /// </summary>
    int GetIconBackground ( string Color ) 
    {
        if (Color == StringLookup.GetString(12627)) 
        {
            return Resource.Drawable.category_icon_bg_1;
        } 
        else if (Color == StringLookup.GetString(12639)) 
        {
            return Resource.Drawable.category_icon_bg_2;
        } 
        else if (Color == StringLookup.GetString(12635)) 
        {
            return Resource.Drawable.category_icon_bg_3;
        }
        else
        {
            return Resource.Drawable.category_icon_bg_default;
        }
    }

    List<CategoryInfo> categories;

    public event EventHandler<RVClickEventArgs> ItemClick;

    /// <summary>
    /// One icon per category, on the background of its section's type.
    /// </summary>
    public CategoryIconAdapter ( List<CategoryInfo> categories )
    {
        this.categories = categories;
    }

    public override int ItemCount
    {
        get
        {
            return categories.Count;
        }
    }

    public override RecyclerView.ViewHolder OnCreateViewHolder ( ViewGroup parent, int viewType )
    {
        var row = LayoutInflater.From (parent.Context).Inflate (Resource.Layout.rvcategory_row, parent, false);
        // The lambda raises ItemClick only when something has subscribed, so a tap with no handler
        // does nothing.
        return new RVCategoryViewHolder (row, e => ItemClick?.Invoke (this, e));
    }

    public override void OnBindViewHolder ( RecyclerView.ViewHolder holder, int position )
    {
        var vh = (RVCategoryViewHolder)holder;
        vh.Name.Text = categories [position].Name;
        vh.Image.SetBackgroundResource (GetIconBackground (categories [position].SectionType));
    }
}
