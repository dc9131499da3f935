// Stand-in for AndroidX ViewPager2: the pager holds a RecyclerView (its only child) that shows the
// adapter's pages the way the RecyclerView stand-in shows items: all of them, from the looper. A
// FragmentStateAdapter's page is a FrameLayout with a made-up id; its fragment is created with
// CreateFragment and added to the fragment manager with that page as its container (tag "f" + item id),
// so it runs its lifecycle there. A page that leaves the list takes its fragment out of the manager.
// SetCurrentItem tells the page-change callbacks the page selected.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;

namespace AndroidX.ViewPager2.Widget
{
	public class ViewPager2 : ViewGroup
	{
		readonly global::AndroidX.RecyclerView.Widget.RecyclerView pages;
		readonly List<OnPageChangeCallback> callbacks = new List<OnPageChangeCallback>();
		int currentItem;

		public ViewPager2(Context context) : this(context, null)
		{
		}

		public ViewPager2(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			pages = new global::AndroidX.RecyclerView.Widget.RecyclerView(context) { LayoutParameters = new LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent) };
			pages.SetLayoutManager(new global::AndroidX.RecyclerView.Widget.LinearLayoutManager(context, global::AndroidX.RecyclerView.Widget.LinearLayoutManager.Horizontal, false));
			AddView(pages);
		}

		protected ViewPager2(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public global::AndroidX.RecyclerView.Widget.RecyclerView.Adapter Adapter
		{
			get => pages.GetAdapter();
			set => pages.SetAdapter(value);
		}

		public bool UserInputEnabled { get; set; } = true;

		public int CurrentItem
		{
			get => currentItem;
			set => SetCurrentItem(value, true);
		}

		// Clamped to the pages there are; a change tells the callbacks.
		public void SetCurrentItem(int item, bool smoothScroll)
		{
			int count = Adapter?.ItemCount ?? 0;
			if (count == 0)
				return;
			item = Math.Clamp(item, 0, count - 1);
			if (item == currentItem)
				return;
			currentItem = item;
			foreach (var callback in callbacks.ToList())
				callback.OnPageSelected(item);
		}

		public void RegisterOnPageChangeCallback(OnPageChangeCallback callback) => callbacks.Add(callback);

		public abstract class OnPageChangeCallback : Java.Lang.Object
		{
			protected OnPageChangeCallback()
			{
			}

			public virtual void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
			{
			}

			public virtual void OnPageScrollStateChanged(int state)
			{
			}

			public virtual void OnPageSelected(int position)
			{
			}
		}
	}
}

namespace AndroidX.ViewPager2.Adapter
{
	public abstract class FragmentStateAdapter : global::AndroidX.RecyclerView.Widget.RecyclerView.Adapter
	{
		readonly FragmentManager manager;
		readonly Dictionary<long, global::AndroidX.Fragment.App.Fragment> fragments = new Dictionary<long, global::AndroidX.Fragment.App.Fragment>();

		// The pages are the parent's child fragments.
		protected FragmentStateAdapter(global::AndroidX.Fragment.App.Fragment fragment) => manager = fragment.ChildFragmentManager;

		public abstract global::AndroidX.Fragment.App.Fragment CreateFragment(int position);

		public override global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
		{
			var page = new FrameLayout(parent.Context) { Id = View.GenerateViewId(), LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent) };
			return new FragmentViewHolder(page);
		}

		// The page's fragment is made once for its item id.
		public override void OnBindViewHolder(global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder, int position)
		{
			long itemId = position;
			((FragmentViewHolder)holder).ItemId = itemId;
			if (!fragments.ContainsKey(itemId))
				fragments[itemId] = CreateFragment(position);
		}

		// The page is in the pager: its fragment goes into it (added the first time, its view moved after).
		public override void OnViewAttachedToWindow(Java.Lang.Object holder)
		{
			var page = (FragmentViewHolder)holder;
			var fragment = fragments[page.ItemId];
			var container = (ViewGroup)page.ItemView;
			if (!fragment.IsAdded)
			{
				manager.BeginTransaction().Add(container.Id, fragment, "f" + page.ItemId).CommitNowAllowingStateLoss();
				return;
			}
			var view = fragment.View;
			if (view != null && view.Parent != container)
			{
				(view.Parent as ViewGroup)?.RemoveView(view);
				container.RemoveAllViews();
				container.AddView(view);
			}
		}

		// A page whose item is gone takes its fragment out.
		public override void OnViewRecycled(Java.Lang.Object holder)
		{
			long itemId = ((FragmentViewHolder)holder).ItemId;
			if (itemId < ItemCount || !fragments.TryGetValue(itemId, out var fragment))
				return;
			fragments.Remove(itemId);
			if (fragment.IsAdded)
				manager.BeginTransaction().Remove(fragment).CommitNowAllowingStateLoss();
		}

		sealed class FragmentViewHolder : global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder
		{
			public FragmentViewHolder(View itemView) : base(itemView)
			{
			}

			public long ItemId { get; set; }
		}
	}
}
