using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using mp.Activities;
using mp.Fragments;
using Newtonsoft.Json;
using RalmeMex;

namespace mp
{
	/// <summary>
	/// Picks one value of a form from a list in a SelectListFragment. A tap sends the row's id and
	/// text back to the screen that started it.
	/// </summary>
	[Activity(Theme = "@style/MyTheme")]
	public class SelectListActivity : BaseActivity
	{
		const string ItemsExtra = "items";

		List<StringId> items;

		public static Intent intent(Context ctx, List<StringId> items)
		{
			var i = new Intent(ctx, typeof(SelectListActivity));
			i.PutExtra(ItemsExtra, JsonConvert.SerializeObject(items));
			return i;
		}

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			items = JsonConvert.DeserializeObject<List<StringId>>(Intent.GetStringExtra(ItemsExtra));

			// After recreation the fragment manager has the list back already.
			var list = SupportFragmentManager.FindFragmentById(Android.Resource.Id.Content) as SelectListFragment;
			if (list == null)
			{
				list = SelectListFragment.NewInstance(new List<Tuple<int, List<StringId>>> { Tuple.Create(0, items) }, false, null);
				SupportFragmentManager.BeginTransaction().Add(Android.Resource.Id.Content, list).Commit();
			}
			list.SelectionChanged += OnSelected;
		}

		/// <summary>
		/// The row's id goes back under the form's id key and its text under its name key.
		/// </summary>
		void OnSelected(SelectListFragment sender, SelectListEventArgs e)
		{
			var result = new Intent();
			result.PutExtra(StringLookup.GetString(9666), items[e.selectedIndex].Id);
			result.PutExtra(StringLookup.GetString(9253), items[e.selectedIndex].Item);
			SetResult(Result.Ok, result);
			Finish();
		}
	}
}
