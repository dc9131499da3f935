/*
 * Shows an ICache's sections as expandable groups, with each section's categories as its children.
 * Every group position is first turned into a section id, and categories are then looked up by
 * that id and the child position. Ids come from the cache rather than from positions. Each header
 * and child view is built fresh as a styled TextView whose padding comes from looked-up dimension
 * names.
 */
using System;
using Android.Runtime;
using Android.Widget;
using Android.Content;
using Android.Views;
using Android.Graphics;
using mp;
using mp.Core.Models;

partial class SectionListAdapter : BaseExpandableListAdapter
{
    Context context;

    public override int GroupCount
    {
        get 
        {
            // A null cache gives no groups.
            if ( sections == null ) return 0;
            return sections.GetSectionCount ();
        }
    }

    public override bool HasStableIds => true;

    public override Java.Lang.Object GetChild (int groupPosition, int childPosition)
    {
        // Categories are found by section id, so each child call first turns the group position
        // into that id.
        long sectionId = sections.GetSectionIdAt(groupPosition);
        RalmeMex.Category item = sections.GetSectionCategoryAt(sectionId, childPosition);

        return new Java.Lang.String(item.Name); 
    }

    public override long GetChildId (int groupPosition, int childPosition)
    {
        long sectionId = sections.GetSectionIdAt(groupPosition);
        return sections.GetSectionCategoryIdAt(sectionId, childPosition);
    }

    public override int GetChildrenCount (int groupPosition)
    {
        long sectionId = sections.GetSectionIdAt(groupPosition);
        return sections.GetSectionCategoryCount(sectionId);
    }

    public override Android.Views.View GetChildView (int groupPosition, int childPosition, bool isLastChild, Android.Views.View convertView, Android.Views.ViewGroup parent)
    {
        // GetChild gives the category's name.
        string childText = (string) GetChild (groupPosition, childPosition);

        return GetView ( childText, false );
    }

    public override Java.Lang.Object GetGroup (int groupPosition)
    {
        RalmeMex.Section item = sections.GetSectionAt(groupPosition);

        return new Java.Lang.String(item.Name); 
    }

    public override long GetGroupId (int groupPosition)
    {
        return sections.GetSectionIdAt(groupPosition);
    }

    public override Android.Views.View GetGroupView (int groupPosition, bool isExpanded, Android.Views.View convertView, Android.Views.ViewGroup parent)
    {
        string headerText = (string) GetGroup (groupPosition);

        return GetView ( headerText, true );
    }

    public override bool IsChildSelectable (int groupPosition, int childPosition) 
    {
        return true;
    }

    Android.Views.View GetView (string text, bool isHeader) 
    {
        // A new TextView is built on every call; the convertView passed in is not reused.
        TextView textView = new TextView (context);
        textView.SetText (text, TextView.BufferType.Normal);

        textView.SetTextAppearance (context, Resource.Style.SectionListItemText);

        // Headers and children differ only in left padding. Both use the same looked-up dimension
        // for right and vertical padding.
        int paddingLeft = context.DimToPix (isHeader ? StringLookup.GetString (12718) : StringLookup.GetString (12707));
        int paddingRight = context.DimToPix (StringLookup.GetString (12713));
        int paddingVertical = context.DimToPix (StringLookup.GetString (12713));
        textView.SetPadding (paddingLeft, paddingVertical, paddingRight, paddingVertical);

        return textView;
    }

    ICache sections;

    /// <summary>
    /// The sections of the cache as groups, each with its categories as children.
    /// </summary>
    public SectionListAdapter ( Context context, ICache sections )
    {
        this.context = context;
        this.sections = sections;
    }
}
