/*
 * Shows a caption in place of an empty list. NewInstance stores the caption in the arguments.
 * OnCreate reads it back from the saved state if there is one, otherwise from the arguments, and
 * OnSaveInstanceState writes it again so it survives recreation.
 */
using Android.OS;
using Android.Views;
using Android.Widget;

namespace mp.Fragments
{
	public class SelectListEmptyFragment : BaseFragment
	{
		const string ArgumentCaption = "caption";

		/// <summary>
		/// Kept only when no bundle is read; LoadState replaces it with whatever the bundle holds
		/// under the caption key.
		/// </summary>
		string m_Caption = "The list is currently empty.";

		public static SelectListEmptyFragment NewInstance(string caption)
		{
			SelectListEmptyFragment f = new SelectListEmptyFragment();
			Bundle args = new Bundle();
			f.m_Caption = caption;
			f.SetState(args);
			f.Arguments = args;
			return f;
		}

		void SetState(Bundle b)
		{
			if (b != null)
			{
				b.PutString(ArgumentCaption, m_Caption);
			}
		}

		void LoadState(Bundle b)
		{
			if (b != null)
			{
				m_Caption = b.GetString(ArgumentCaption);
			}
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			
			LoadState(savedInstanceState ?? Arguments);
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			return inflater.Inflate(Resource.Layout.FragmentSelectListBase, container, false);
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);
			TextView labelEmpty = view.FindViewById<TextView>(Resource.Id.select_list_base_empty);
			labelEmpty.SetTextOrGone(m_Caption);
		}

		public override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);
			this.SetState(outState);
		}
	}
}
