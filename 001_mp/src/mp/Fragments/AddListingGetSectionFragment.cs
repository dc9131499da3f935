using System;
using System.Collections.Generic;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using RalmeMex;

namespace mp.Fragments
{
	public class AddListingGetSectionFragment : WizardFragment
	{
		private View _view;

		public AddListingGetSectionFragment()
		{
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
		{
			View view = inflater.Inflate(Resource.Layout.add_listing_get_section, container, false);

			return view;
		}
		

		private void OnListItemClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			// The id of the tapped row becomes the chosen section, then the wizard advances at
			// once with no separate confirmation step.
			Model.SectionId = e.Id;

			IWizardContainer wizard = WizardContainer;
			// With no wizard container attached the choice is kept in the model but nothing
			// advances.
			wizard?.NextClicked();
		}

		public override void NextClicked()
		{
			var wizard = WizardContainer;
			wizard?.NextClicked();
		}

		/// <summary>
		/// Lists the sections of the app's cache, loaded first when it holds none; a row's id is its
		/// section id.
		/// </summary>
		public override async void OnViewCreated(View view, Android.OS.Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);

			var list = view.FindViewById<ListView>(Resource.Id.sectionsListView);
			list.ItemClick += OnListItemClick;

			if (((PageLoader)ServiceLocator.Api).Cache.GetSectionCount() == 0)
			{
				await ServiceLocator.Api.ExecuteAsync(RealHostActivity, "");
			}

			// The load puts a new cache in place, so the sections are read from the one it left.
			var cache = ((PageLoader)ServiceLocator.Api).Cache;

			var sections = new List<StringId>();
			for (int i = 0; i < cache.GetSectionCount(); i++)
			{
				sections.Add(new StringId(cache.GetSectionAt(i).Name, cache.GetSectionIdAt(i)));
			}
			var adapter = new ItemListAdapter(Context, "");
			adapter.InitItems(new List<Tuple<int, List<StringId>>> { Tuple.Create(0, sections) }, false, 0, 0);
			list.Adapter = adapter;
		}
	}
}
