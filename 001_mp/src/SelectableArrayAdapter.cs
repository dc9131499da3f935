/*
 * An ArrayAdapter over a caller-owned list of SalaryItem with single selection. SelectItem clears
 * every Selected flag before setting one, so at most one item stays selected through it. Count,
 * GetItem and GetItemId read that kept list rather than the base adapter's storage. Removing and
 * selecting send no change notification.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Android.Widget;
using Android.Views;
using Android.Content;

partial class SelectableArrayAdapter : ArrayAdapter
{
    bool isSelectable;

    public void RemoveItem ( int index )
    {
        mSalaries.RemoveAt(index);
    }

    public void SelectItem ( int index )
    {
        DeselectAll();
        mSalaries[index].Selected = true;
    }

    public override Java.Lang.Object GetItem (int position)
    {
        return mSalaries [position].JavaCast<Java.Lang.Object> ();
    }

    public override long GetItemId (int position)
    {
        return mSalaries [position].GetId ();
    }

    public override int Count => mSalaries.Count;

    List<SalaryItem> mSalaries;

    /// <summary>
    /// Keeps the given list, so the caller's changes to it show on the next layout.
    /// </summary>
    public SelectableArrayAdapter ( Context context, int resource, List<SalaryItem> salaries ) : base ( context, resource )
    {
        mSalaries = salaries;
    }

    public void DeselectAll ()
    {
        foreach ( var salary in mSalaries )
            salary.Selected = false;
    }
}
