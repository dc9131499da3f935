/*
 * Shows account entries in a RecyclerView and reports taps on a row. SetData fills the adapter's
 * own list. OnCreateViewHolder inflates a row and gives its holder the adapter's OnClickEvent, and
 * OnBindViewHolder writes one entry's date, text, amount, balance and receipt icon into that row.
 * A tap on the row's container goes from the holder through OnClickEvent to ItemClick.
 */
using System;
using System.Collections.Generic;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Android.Widget;
using RalmeMex;

namespace mp.Fragments
{
	public class AccountAdapter : RecyclerView.Adapter
	{

		/// <summary>
		/// Looks up a row's views once, so binding only has to set their values.
		/// </summary>
		public class AccountViewHolder : RecyclerView.ViewHolder
		{
			public LinearLayout Container;
			public TextView Date;
			public TextView Desc;
			public TextView Amount;
			public TextView Balance;

			public ImageView PdfLink;
			public View TheView;

			private Action<RVClickEventArgs> clickHandler;

			public AccountViewHolder (View v, Action<RVClickEventArgs> clickAction) : base (v)
			{
				TheView = v;
				Container = v.FindViewById<LinearLayout> (Resource.Id.container);
				Date = v.FindViewById<TextView>(Resource.Id.date);
				Desc = v.FindViewById<TextView> (Resource.Id.desc);
				Amount = v.FindViewById<TextView> (Resource.Id.amount);
				Balance = v.FindViewById<TextView> (Resource.Id.balance);
				PdfLink = v.FindViewById<ImageView> (Resource.Id.pdflink);

				clickHandler = clickAction;
				Container.Click += HandleClick;
			}

			void HandleClick (object sender, EventArgs e)
			{
				// AdapterPosition is read when the click happens, so it gives the row's current
				// place in the list rather than the place it had when it was bound.
				clickHandler (new RVClickEventArgs { Position = base.AdapterPosition, View = TheView });
			}
		}

		List<AccountEntry> entries;
		public override int ItemCount { get { return entries.Count; } }

		public event EventHandler<RVClickEventArgs> ItemClick;


		public AccountAdapter()
		{
			entries = new List<AccountEntry>();
		}

		/// <summary>
		/// Copies the given items into the adapter's own list, so later changes to the caller's
		/// list are not seen here.
		/// </summary>
		public void SetData (List<AccountEntry> data)
		{
			entries.Clear ();
			entries.AddRange (data);
		}


		public override void OnBindViewHolder (RecyclerView.ViewHolder holder, int position)
		{
			AccountViewHolder vh = holder as AccountViewHolder;
			AccountEntry item = entries [position];

			vh.Date.Text = item.TimeStamp.FormatWithCulture("d");
			vh.Desc.Text = item.Description;
			vh.Amount.Text = "€" + item.Amount.ToString("n2");
			vh.Balance.Text = "€" + item.Balance.ToString ("n2");

			// Invisible rather than Gone keeps the icon's space, so rows with and without a
			// receipt stay aligned.
			if (!string.IsNullOrEmpty(item.ReceiptUrl))
				vh.PdfLink.Visibility = ViewStates.Visible;
			else
				vh.PdfLink.Visibility = ViewStates.Invisible;
		}

		public override RecyclerView.ViewHolder OnCreateViewHolder (ViewGroup parent, int viewType)
		{
			View view = LayoutInflater.From (parent.Context).Inflate (Resource.Layout.listitem_account, parent, false);
			return new AccountViewHolder (view, OnClickEvent);
		}

		void OnClickEvent (RVClickEventArgs e) { if (ItemClick != null) ItemClick (this, e); }
	}
}
