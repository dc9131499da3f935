using System;
using System.Collections.Generic;
using RalmeMex;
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
    /// <summary>
    /// The rows in list order: the default row, then each group's heading and entries.
    /// </summary>
    List<SalaryItem> mLocations = new List<SalaryItem> ();

    /// <summary>
    /// The heading rows, by position; they take the heading template.
    /// </summary>
    HashSet<int> headings = new HashSet<int> ();

    int headingResource;

    /// <summary>
    /// The text of the default row, the first one when the list has a default.
    /// </summary>
    string defaultText;

    public ItemListAdapter (Context context, string defaultText)
    {
        this.context = context;
        this.defaultText = defaultText;
        inflater = LayoutInflater.From (context);
    }

    /// <summary>
    /// Each group's key is the string id of its heading (0 for none); a heading row is shown only
    /// when there is a heading template.
    /// </summary>
    public void InitItems (List<Tuple<int, List<StringId>>> items, bool hasDefault, int itemTemplateResId, int headingTemplateResId)
    {
        mLocations.Clear ();
        headings.Clear ();
        layoutResource = itemTemplateResId;
        headingResource = headingTemplateResId;
        if (hasDefault)
            mLocations.Add (new SalaryItem (-1, defaultText));
        foreach (var group in items ?? new List<Tuple<int, List<StringId>>> ()) {
            if (headingResource != 0 && group.Item1 != 0) {
                headings.Add (mLocations.Count);
                mLocations.Add (new SalaryItem (group.Item1, context.GetString (group.Item1)));
            }
            foreach (var item in group.Item2)
                mLocations.Add (new SalaryItem (item.Id, item.Item));
        }
        NotifyDataSetChanged ();
    }

    public override View GetView (int position, View convertView, ViewGroup parent)
    {
        int template = headings.Contains (position) ? headingResource : layoutResource;
        var view = template != 0 ? inflater.Inflate (template, parent, false) : new TextView (context);
        var text = view as TextView ?? view.FindViewById<TextView> (mp.Resource.Id.text);
        if (text != null)
            text.Text = mLocations [position].ToString ();
        return view;
    }
}
