/*
 * Shows the sort choices as a flyout page and reports the chosen one. NewInstance keeps the
 * current sort value in the Arguments. OnCreateView reads it back before the view exists, and a
 * tap on a row of the inner SelectListFragment overwrites selValue. Done then passes selValue to
 * the host activity, so without a tap the starting value is passed back unchanged.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Android.Runtime;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using System.Net.Http;
using Android.Content;
using Android.Net;
using RalmeMex;
using Newtonsoft.Json;
using mp.Activities;
using mp.Core.Models;

namespace mp.Fragments
{
    public partial class ListingSortContainerFragment : BaseFragment
    {
        TextView done;
        
        const string argitems = "items";
        const string argselitem = "selitem";

        /// <summary>
        /// The sort value as a long; each row carries a PageParams.SortMode value cast to long.
        /// </summary>
        long selValue;
        
        public static ListingSortContainerFragment NewInstance(long lSelVal)
        {
            var f = new ListingSortContainerFragment();
            f.selValue = lSelVal;
            // A new fragment has no Arguments yet, so a fresh Bundle is made and SaveState fills
            // it.
            Bundle args = f.Arguments ?? new Bundle();

            f.SaveState(args);
            f.Arguments = args;
            return f;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Loaded before inflating so that the value is ready when ShowSortModes runs in
            // OnViewCreated.
            LoadState(savedInstanceState ?? this.Arguments);

            View view = inflater.Inflate(Resource.Layout.fragment_listingsortcontainer, container, false);

            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            done = view.FindViewById<TextView>(Resource.Id.doneButton);
            done.Click += Done_Click;
            ShowSortModes();
        }

        private void SaveState(Bundle b)
        {
            if (b != null)
            {
                b.PutLong(argselitem, selValue);
            }
        }

        private void LoadState(Bundle b)
        {
            if (b != null)
            {
                selValue = b.GetLong(argselitem);
            }
        }

        private void Done_Click(object sender, EventArgs e)
        {
            Done();
        }


        /// <summary>
        /// Hands the selected sort value to the screen's filter host, which closes the flyout.
        /// </summary>
        private void Done()
        {
            var host = (IFilterActivity)Activity;
            // SortChanged comes before CloseAndApplySort so that the value is set by the time the
            // host closes the flyout.
            host.SortChanged(selValue);
            host.CloseAndApplySort();
        }

        /// <summary>
        /// The sort modes the results take, one row each; a tapped row is the sort Done hands on.
        /// </summary>
        private void ShowSortModes()
        {
            var modes = new List<StringId>
            {
                new StringId(GetString(Resource.String.sort_newest), (long)PageParams.SortMode.ByDate),
                new StringId(GetString(Resource.String.sort_relevance), (long)PageParams.SortMode.ByRelevance),
                new StringId(GetString(Resource.String.sort_price_low), (long)PageParams.SortMode.ByPriceLowToHigh),
                new StringId(GetString(Resource.String.sort_price_high), (long)PageParams.SortMode.ByPriceHighToLow),
            };
            var items = new List<Tuple<int, List<StringId>>> { Tuple.Create(0, modes) };
            // The handler uses the tapped position as an index into modes, so the row order must
            // match this list. For example, a tap on the third row sets selValue to
            // ByPriceLowToHigh.
            SwitchChildFragment(Resource.Id.innerFragment, SelectListFragment.NewInstance(items, false, (page, e) => selValue = modes[e.selectedIndex].Id), "", 0, 0);
        }
    }
}
