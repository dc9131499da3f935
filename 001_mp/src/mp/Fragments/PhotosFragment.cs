/*
 * Shows a horizontal, swipeable strip of photos from a list of URLs and hands the index in view
 * back to the calling activity when it closes. NewInstance fills the model and serializes it into
 * the arguments. OnViewCreated reads the model back, loads the adapter, scrolls to the index and
 * updates the counter label. A scroll listener keeps the model's index and the label in step, and
 * OnExit returns that index as the activity result, which GetResultFromIntent reads.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using mp.Activities;
using mp.Core.ViewModels;
using System;
using System.Collections.Generic;

namespace mp.Fragments
{
	public partial class PhotosFragment : BaseFragment
	{
		const string ArgumentModel = "model";
		const string ArgumentPhotoIndex = "photoindex";

		ImageView m_ButtonBack;
		TextView m_LabelIndexInfo;

		const bool fDim = false;

		/// <summary>
		/// fromOrientationChange marks a viewer opened by turning the device; such a viewer closes
		/// when turned back to portrait.
		/// </summary>
		public static PhotosFragment NewInstance(List<string> photoUrls, int currIndex, bool fromOrientationChange)
		{
			PhotosFragment f = new PhotosFragment();
			f.Model.PhotoUrls.Clear();
			f.Model.PhotoUrls.AddRange(photoUrls);
			f.Model.PhotoIndex = currIndex;
			f.Model.FromOrientationChange = fromOrientationChange;
			var args = new Bundle();
			f.SetStateBase(args);
			f.Arguments = args;
			return f;
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			return inflater.Inflate(Resource.Layout.FragmentPhotos, container, false);
		}

		void OnEventAction(object sender, RVItemDetailsImagesAdapterClickEventArgs e)
		{
		}

		void OnEventBackKey(object sender, EventArgs e)
		{
			OnExit();
		}

		public override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);
			this.SetStateBase(outState);
		}

		void SetStateBase(Bundle b)
		{
			if (b != null)
			{
				b.PutString(ArgumentModel, Newtonsoft.Json.JsonConvert.SerializeObject(Model));
			}
		}

		public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
		{
			base.OnConfigurationChanged(newConfig);
			// Only a switch to portrait closes the viewer, and only when it was opened by an
			// orientation change.
			if (newConfig.Orientation == Android.Content.Res.Orientation.Portrait)
			{
				if (Model.FromOrientationChange)
				{
					OnExit();
				}
			}
		}

		public override bool OnBackPressed()
		{
			OnExit();
			return true;
		}

		Intent PrepareExitIntent()
		{
			var intent = new Intent();
			intent.PutExtra(ArgumentPhotoIndex, GetIndex());
			return intent;
		}

		public static void GetResultFromIntent(Intent intent, out int photoIndex)
		{
			// 0 when the intent carries no index.
			photoIndex = intent.GetIntExtra(ArgumentPhotoIndex, 0);
		}

		void ApplyStateChange()
		{
			var adapter = m_RecyclerView.GetAdapter() as RVItemDetailsImagesAdapter;
			adapter.SetData(Model.PhotoUrls, false);
			adapter.NotifyDataSetChanged();

			// Index 0 is already the start of the list, so only a later index needs a scroll.
			if (Model.PhotoIndex > 0)
			{
				m_RecyclerView.ScrollToPosition(Model.PhotoIndex);
			}
		}

		void UpdateIndexInfo()
		{
			// The index in view is the first visible item, so a page swiped halfway still counts
			// until it leaves the screen.
			Model.PhotoIndex = GetIndex();

			var adapter = m_RecyclerView.GetAdapter() as RVItemDetailsImagesAdapter;
			if (Model.PhotoUrls.Count > 0 && adapter != null)
			{
				// Example: with five photos and the third in view, PhotoIndex is 2 and the label
				// reads 3/5; a single photo hides the label.
				m_LabelIndexInfo.SetVisibleOrGone(adapter.ItemCount > 1);
				m_LabelIndexInfo.Text = string.Format("{0}/{1}", Model.PhotoIndex + 1, adapter.ItemCount);
				return;
			}

			// With no photos or no adapter the counter is hidden.
			m_LabelIndexInfo.Visibility = ViewStates.Gone;
		}

		int GetIndex()
		{
			var layout = (AndroidX.RecyclerView.Widget.LinearLayoutManager)m_RecyclerView.GetLayoutManager();
			return layout.FindFirstVisibleItemPosition();
		}

		class ScrollListener : AndroidX.RecyclerView.Widget.RecyclerView.OnScrollListener
		{
			public PhotosFragment Host;

			public ScrollListener(PhotosFragment p_Fragment)
			{
				Host = p_Fragment;
			}

			public override void OnScrolled(AndroidX.RecyclerView.Widget.RecyclerView recyclerView, int dx, int dy)
			{
				base.OnScrolled(recyclerView, dx, dy);

				// Runs on every scroll step, so the saved index and the label follow the swipe.
				Host.UpdateIndexInfo();
			}
		}

		public PhotosViewModel Model = new PhotosViewModel();

		AndroidX.RecyclerView.Widget.RecyclerView m_RecyclerView;

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);

			m_ButtonBack = view.FindViewById<ImageView>(Resource.Id.buttonBack);
			m_LabelIndexInfo = view.FindViewById<TextView>(Resource.Id.labelIndexInfo);
			m_RecyclerView = view.FindViewById<AndroidX.RecyclerView.Widget.RecyclerView>(Resource.Id.photos);
			m_RecyclerView.SetLayoutManager(new AndroidX.RecyclerView.Widget.LinearLayoutManager(Context, AndroidX.RecyclerView.Widget.LinearLayoutManager.Horizontal, false));
			var adapter = new RVItemDetailsImagesAdapter(Resource.Layout.ItemDetailsImageLayout, false, null);
			adapter.ItemClick += OnEventAction;
			m_RecyclerView.SetAdapter(adapter);
			m_RecyclerView.AddOnScrollListener(new ScrollListener(this));
			m_ButtonBack.Click += OnEventBackKey;

			// Saved state wins over the arguments, so after recreation the viewer resumes at the
			// index last recorded by UpdateIndexInfo rather than the one it was opened with.
			RestoreStateBase(savedInstanceState ?? Arguments);
			ApplyStateChange();
			UpdateIndexInfo();
		}

		/// <summary>
		/// Reads what SetStateBase wrote; a bundle without it keeps the model as it is.
		/// </summary>
		void RestoreStateBase(Bundle b)
		{
			var json = b?.GetString(ArgumentModel);
			if (!string.IsNullOrEmpty(json))
			{
				Model = Newtonsoft.Json.JsonConvert.DeserializeObject<PhotosViewModel>(json);
			}
		}

		/// <summary>
		/// Leaves the viewer, handing back the photo in view.
		/// </summary>
		void OnExit()
		{
			// The result is set before Finish so the caller receives the index.
			Activity.SetResult(Android.App.Result.Ok, PrepareExitIntent());
			Activity.Finish();
		}
	}
}
