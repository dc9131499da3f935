using System;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using mp;
using mp.Core.ViewModels;

/// <summary>
/// Job rows: title, company, description, telephone and locality (each row hidden when empty), the
/// company logo, and the date heading on a row that starts a date section. A tap on a row goes to
/// ItemClick.
/// </summary>
class JobListAdapter : PagedAdapter<JobItemModel>
{
    public event EventHandler<RVClickEventArgs> ItemClick;

    public override RecyclerView.ViewHolder OnCreateViewHolder ( ViewGroup parent, int viewType )
    {
        var row = LayoutInflater.From (parent.Context).Inflate (Resource.Layout.rvjobs_row, parent, false);
        return new RVJobsAdapterViewHolder (row, e => ItemClick?.Invoke (this, e));
    }

    public override void OnBindViewHolder ( RecyclerView.ViewHolder holder, int position )
    {
        JobItemModel item;
        if ( !TryGetItem (position, out item) )
            return;

        var vh = (RVJobsAdapterViewHolder)holder;
        vh.DateHeading.SetVisibleOrGone (item.ViewType == JobItemModel.JobViewType.Horizontal_WithHeading);
        vh.DateHeading.Text = item.DateAdded.ToShortDateString ();
        vh.Title.Text = item.Title;
        vh.Company.Text = item.Company;
        vh.Desc.Text = item.Desc;
        vh.Telephone.Text = item.ContactNo;
        vh.TelContainer.SetVisibleOrGone (!string.IsNullOrEmpty (item.ContactNo));
        vh.Locality.Text = item.Locality;
        vh.LocalityContainer.SetVisibleOrGone (!string.IsNullOrEmpty (item.Locality));
        vh.Logo.LoadImage (item.Logo);
    }
}
