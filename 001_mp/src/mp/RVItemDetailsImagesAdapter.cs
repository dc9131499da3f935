/*
 * RecyclerView adapter that shows a list of image URLs, together with its view holder, click
 * arguments and a Glide request listener. Urls come in through SetData or AddData. Once the
 * adapter is attached, it keeps the RecyclerView and asks Glide to preload urls into its disk
 * cache, so rows that scroll in later can load from cache. Each bind maps the row position to a
 * url, honouring ReverseSort, and loads it into the holder's image. RequestListener reports each
 * successful load to the optional OnImageLoad callback. Clicks are forwarded from the holder
 * through the adapter's ItemClick and ItemLongClick events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Bumptech.Glide;
using Bumptech.Glide.Load.Engine;
using Bumptech.Glide.Request;
using Bumptech.Glide.Request.Target;
using Java.Interop;
using mp;
using static Bumptech.Glide.Request.RequestOptions;

namespace mp
{
	public class RVItemDetailsImagesAdapterViewHolder : RecyclerView.ViewHolder
	{
		public ImageView Image;

		public RVItemDetailsImagesAdapterViewHolder(View itemView, Action<RVItemDetailsImagesAdapterClickEventArgs> clickListener, Action<RVItemDetailsImagesAdapterClickEventArgs> longClickListener) : base(itemView)
		{
			// AdapterPosition is read when the click happens, not when the holder is built, so a
			// recycled holder reports its current row. This raw position is not mapped through
			// ReverseSort.
			itemView.Click += (sender, e) => clickListener(new RVItemDetailsImagesAdapterClickEventArgs { View = itemView, Position = AdapterPosition });
			itemView.LongClick += (sender, e) => longClickListener(new RVItemDetailsImagesAdapterClickEventArgs { View = itemView, Position = AdapterPosition });
		}
	}

	#region RVItemDetailsImagesAdapterClickEventArgs

	public class RVItemDetailsImagesAdapterClickEventArgs : EventArgs
	{
		private View _View;
		private int _Position;

		public View View
		{
			get { return _View; }
			set { _View = value; }
		}

		public int Position
		{
			get { return _Position; }
			set { _Position = value; }
		}
	}
	#endregion
}

internal class RVItemDetailsImagesAdapter : RecyclerView.Adapter
{
	#region variable declaration 

	List<string> items;
	bool ReverseSort;
	int ImageLayoutId;
	Action<ImageView> OnImageLoad;
	bool CenterCrop;
	/// <summary>
	/// Stays null until OnAttachedToRecyclerView runs. Until then, AddData cannot preload.
	/// </summary>
	RecyclerView RV;

	#endregion

	#region constructor
	public RVItemDetailsImagesAdapter(int imageLayoutId = Resource.Layout.ItemDetailsImageLayout, bool centerCrop = false, Action<ImageView> onImageLoad = null)
	{
		items = new List<string>();
		ReverseSort = false;
		ImageLayoutId = imageLayoutId;
		this.OnImageLoad = onImageLoad;
		this.CenterCrop = centerCrop;
	}
	#endregion

	#region methods

	/// <summary>
	/// Each url goes to Glide's preload with all disk caching and a 5000 ms timeout, so later binds
	/// can read it from cache.
	/// </summary>
	private void DoPreload(Context ctx, List<string> urls)
    {
		urls.ForEach(ImageURL =>
		{
			Glide.With(ctx)
				.Load(ImageURL)
				.Apply(RequestOptions.DiskCacheStrategyOf(DiskCacheStrategy.All))
				.Apply(RequestOptions.TimeoutOf(5000))
				.Preload();
		});
	}

	/// <summary>
	/// Replaces the list without notifying the RecyclerView or preloading, so the caller has to
	/// trigger the refresh.
	/// </summary>
	public void SetData(List<string> urls, bool ReverseSort = false)
	{
		items.Clear();
		items.AddRange(urls);
		this.ReverseSort = ReverseSort;
	}

	/// <summary>
	/// Only the newly added urls are preloaded, and only once the adapter is attached to a
	/// RecyclerView with a context.
	/// </summary>
	public void AddData(List<string> urls, bool triggerPreload = true)
	{
		items.AddRange(urls);
		if (triggerPreload && RV != null && RV.Context != null)
        {
			DoPreload(RV.Context, urls);
        }
	}

	/// <summary>
	/// An out-of-range position gives an empty string instead of throwing.
	/// </summary>
	public string GetItem(int position)
	{
		if (position >= 0 && position < items.Count)
		{
			return items[position];
		}

		return "";
	}

	#endregion

	public override void OnAttachedToRecyclerView(RecyclerView recyclerView)
	{
		base.OnAttachedToRecyclerView(recyclerView);

		RV = recyclerView;

		Context ctx = recyclerView.Context;

		// Preloads whatever urls were set before the adapter was attached.
		DoPreload(ctx, items);
	}

	#region overridden properties/methods
	public override int ItemCount
	{
		get { return items.Count; }
	}

	public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
	{
		// The inflated layout must contain a view with the image id, because binding loads into
		// that view.
		View itemView = LayoutInflater.From(parent.Context).Inflate(ImageLayoutId, parent, false);
		var vh = new RVItemDetailsImagesAdapterViewHolder(itemView, OnClick, OnLongClick);
		vh.Image = itemView.FindViewById<ImageView>(Resource.Id.image);
		return vh;
	}

	/// <summary>
	/// With ReverseSort the last url shows first. OnImageLoad hears when a photo has loaded.
	/// </summary>
	public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
	{
		var vh = holder as RVItemDetailsImagesAdapterViewHolder;
		// With ReverseSort, position p reads index Count - 1 - p. For example, with 5 urls row 0
		// shows index 4.
		RequestBuilder request = Glide.With(holder.ItemView.Context).Load(GetItem(ReverseSort ? items.Count - 1 - position : position));
		if (CenterCrop)
		{
			request = request.Apply(CenterCropTransform());
		}
		request.Listener(new RequestListener(vh.Image, OnImageLoad)).Into(vh.Image);
	}
	#endregion

	public event EventHandler<RVItemDetailsImagesAdapterClickEventArgs> ItemClick;
	public event EventHandler<RVItemDetailsImagesAdapterClickEventArgs> ItemLongClick;

	void OnClick(RVItemDetailsImagesAdapterClickEventArgs args) => ItemClick?.Invoke(this, args);
	void OnLongClick(RVItemDetailsImagesAdapterClickEventArgs args) => ItemLongClick?.Invoke(this, args);
}

internal class RequestListener : Java.Lang.Object, IRequestListener
{
	Action<ImageView> OnImageLoad;
	ImageView ImageView;

	public RequestListener(ImageView iv, Action<ImageView> OnImageLoad)
    {
		this.OnImageLoad = OnImageLoad;
		this.ImageView = iv;
    }

    public bool OnLoadFailed(GlideException p0, Java.Lang.Object p1, ITarget p2, bool p3)
    {
		// Returning false lets Glide go on with its normal handling, such as showing the error
		// image.
		return false;
    }

    public bool OnResourceReady(Java.Lang.Object p0, Java.Lang.Object p1, ITarget p2, Bumptech.Glide.Load.DataSource p3, bool p4)
    {
		this.OnImageLoad?.Invoke(this.ImageView);
		// False leaves it to Glide to place the image in the view. The callback only observes the
		// load.
		return false;
    }
}
