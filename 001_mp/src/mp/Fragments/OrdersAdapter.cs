/*
 * RecyclerView adapter for order rows. It keeps its own copy of the order entries, binds each
 * entry's number, date, item name, amount and status into a row inflated from the order-row
 * layout, and raises ItemClick when a row's container is tapped. A tap travels from the container
 * to the view holder, then to the adapter, which passes it to ItemClick subscribers with the
 * adapter as sender.
 */
using Android.Views;
using Android.Widget;
using RalmeMex;
using System;
using System.Collections.Generic;

using AndroidX.RecyclerView.Widget;

namespace mp.Fragments
{
    public class OrdersAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Filled only through SetData; ItemCount reads its size.
        /// </summary>
        List<RalmeMex.OrderEntry> _data;
        public override int ItemCount => _data.Count;

        /// <summary>
        /// Raised with the tapped row's adapter position and its view.
        /// </summary>
        public event EventHandler<RVClickEventArgs> ItemClick;

        public OrdersAdapter() : base()
        {
            _data = new List<OrderEntry>();
        }

        /// <summary>
        /// Copies the entries into the adapter's own list, so later changes to the caller's list
        /// don't show until SetData runs again; the caller must then notify the adapter, as
        /// MyOrdersFragment.UpdateAdapter does.
        /// </summary>
        public void SetData(List<OrderEntry> data)
        {
            _data.Clear();
            _data.AddRange(data);
        }

        /// <summary>
        /// Labels come from string resources placed before the values. The amount is formatted with
        /// the MoneyStringFormat resource as a numeric format string, and the date with the
        /// DateFormatLarge resource through FormatWithCulture.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            OrderViewHolder vh = holder as OrderViewHolder;
            OrderEntry entry = _data[position];

            var context = vh.TheView.Context;
            vh.OrderNumber.Text = context.GetString(Resource.String.OrderNumber) + entry.OrderNumber.ToString();
            vh.Date.Text = entry.TimeStamp.FormatWithCulture(context.GetString(Resource.String.DateFormatLarge));
            vh.ItemName.Text = entry.ItemName;
            vh.AmountPaid.Text = context.GetString(Resource.String.AmountPaid) + entry.Amount.ToString(context.GetString(Resource.String.MoneyStringFormat));
            vh.Status.Text = entry.StatusText;

        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            //return a new view holder
            View v = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.OrdersFragmentOrderRow, parent, false);
            // Every holder gets the adapter's OnClick, so all taps reach ItemClick through one
            // place.
            return new OrderViewHolder(v, OnClick);
        }

        private void OnClick(RVClickEventArgs args) => ItemClick?.Invoke(this, args);

        /// <summary>
        /// Holds the row's views, found once when the holder is created, so binding needs no layout
        /// lookups.
        /// </summary>
        public class OrderViewHolder : RecyclerView.ViewHolder
        {
            public LinearLayout Container;
            public TextView OrderNumber;
            public TextView Date;
            public TextView ItemName;
            public TextView AmountPaid;
            public TextView Status;
            public View TheView;

            private Action<RVClickEventArgs> _clickAction;

            public OrderViewHolder(View v, Action<RVClickEventArgs> clickAction) : base(v)
            {
                TheView = v;
                Container = v.FindViewById<LinearLayout>(Resource.Id.linearLayoutcontainer);
                OrderNumber = v.FindViewById<TextView>(Resource.Id.textViewOrderNumber);
                Date = v.FindViewById<TextView>(Resource.Id.textViewDate);
                ItemName = v.FindViewById<TextView>(Resource.Id.textViewItemName);
                AmountPaid = v.FindViewById<TextView>(Resource.Id.textViewAmountPaid);
                Status = v.FindViewById<TextView>(Resource.Id.textViewStatus);
                _clickAction = clickAction;

                Container.Click += DoClick;
            }

            private void DoClick(object sender, System.EventArgs e)
            {
                // AdapterPosition is read at tap time, so it gives the row's current place in the
                // list.
                _clickAction(new RVClickEventArgs { Position = AdapterPosition, View = TheView });
            }
        }
    }
}
