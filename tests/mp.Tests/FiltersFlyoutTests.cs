/*
 * Drives the filter drawer pages and the single-entry dialog inside a launched main activity. A
 * probe fragment stands in as the results list in the frame container. MainWith starts the app and
 * puts the probe in place, then InDrawer swaps a page into the filter drawer and opens it, so
 * every test reads a page's views only after both steps. The probe records each callback as a
 * string, so tests can compare the exact calls and their order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Widget;
using AndroidX.Core.View;
using AndroidX.DrawerLayout.Widget;
using AndroidX.Fragment.App;
using mp.Fragments;
using RalmeMex;
using Xunit;

namespace mp.Tests
{
    public class FiltersFlyoutTests
    {
        // The list on screen, as the filter drawer's host sees it.
        class ResultsProbe : Fragment, IFilterableFragment
        {
            /// <summary>
            /// Each callback appends one entry, so an assertion on the whole list also proves that
            /// no other call came.
            /// </summary>
            public readonly List<string> Calls = new List<string>();
            public void FiltersChanged() => Calls.Add("filters");
            public void SortChanged(long lSortValue) => Calls.Add("sort " + lSortValue);
            public void FiltersClosed() => Calls.Add("closed");
            /// <summary>
            /// The text comes from the intent extra under SingleStringDialogFragment.I_ENTRY, so a
            /// line reads request code, result code, then the typed entry.
            /// </summary>
            public override void OnActivityResult(int requestCode, int resultCode, Android.Content.Intent data) =>
                Calls.Add($"result {requestCode} {resultCode} {data.GetStringExtra(SingleStringDialogFragment.I_ENTRY)}");
        }

        static MainActivity MainWith(ResultsProbe probe)
        {
            App.Start();
            var main = (MainActivity)AndroidHost.LaunchMainLauncher(typeof(MainApp).Assembly);
            // Replacing frame_container makes the probe the fragment that the main activity treats
            // as the current results.
            AndroidHost.Act(() => main.SupportFragmentManager.BeginTransaction().Replace(Resource.Id.frame_container, probe).Commit());
            return main;
        }

        static T InDrawer<T>(MainActivity main, T page) where T : Fragment
        {
            // The page is replaced and the drawer opened in one Act, so the page has a view by the
            // time this returns.
            AndroidHost.Act(() =>
            {
                main.SupportFragmentManager.BeginTransaction().Replace(Resource.Id.filter_drawer, page).Commit();
                main.OpenFilterDrawer();
            });
            return page;
        }

        [Fact]
        public void TheSingleStringDialogsSaveSendsTheEntryToItsTargetAndCancelSendsNothing()
        {
            var probe = new ResultsProbe();
            var main = MainWith(probe);
            // Cancel runs first, then Save. Each gets a fresh dialog that starts at "bike" and has
            // an "s" appended.
            foreach (var button in new[] { Resource.Id.edit_btnCancel, Resource.Id.edit_btnSave })
            {
                var dialog = SingleStringDialogFragment.newInstance("Keywords", "bike");
                dialog.SetTargetFragment(probe, 7);
                AndroidHost.Act(() => dialog.Show(main.SupportFragmentManager, "entry"));
                AndroidHost.Act(() => dialog.View.FindViewById<EditText>(Resource.Id.edit_textEntry).Text += "s");
                AndroidHost.Act(() => dialog.View.FindViewById<Button>(button).PerformClick());
                // Either button must dismiss the dialog, leaving no fragment under the tag
                // "entry".
                Assert.Null(main.SupportFragmentManager.FindFragmentByTag("entry"));
            }
            // Only Save reaches the target, with request code 7 as set, -1 for Android's
            // Result.Ok, and the edited "bikes". Cancel adds nothing.
            Assert.Equal(new[] { "result 7 -1 bikes" }, probe.Calls);
        }

        [Fact]
        public void PriceRangeKeepsMinAtOrBelowMaxAndShowsTheOpenEndPastTheTable()
        {
            var main = MainWith(new ResultsProbe());
            var page = InDrawer(main, PriceRangeFragment.NewInstance(100, 500));
            int changes = 0;
            page.Changed += (s, e) => changes++;
            var min = page.View.FindViewById<SeekBar>(Resource.Id.seekBarMinPrice);
            var max = page.View.FindViewById<SeekBar>(Resource.Id.seekBarMaxPrice);
            var minText = page.View.FindViewById<TextView>(Resource.Id.textMinPrice);
            var maxText = page.View.FindViewById<TextView>(Resource.Id.textMaxPrice);
            Assert.Equal("min €100", minText.Text);
            Assert.Equal("max €500+", maxText.Text);

            AndroidHost.Act(() => min.Drag(30));    // 1300, above the max
            // Position 30 would pass the max thumb at 22, which is where 500 sits, so min is
            // pulled back to 22 and both bounds read 500.
            page.GetPriceRange(out decimal lo, out decimal hi);
            Assert.Equal((500m, 500m), (lo, hi));
            Assert.Equal(22, min.Progress);

            // This is the mirror case: max dragged below min is pushed up to min's position 22,
            // and the range stays 500 to 500.
            AndroidHost.Act(() => max.Drag(5));     // 60, below the min
            page.GetPriceRange(out lo, out hi);
            Assert.Equal((500m, 500m), (lo, hi));
            Assert.Equal(22, max.Progress);

            AndroidHost.Act(() => max.Drag(100));
            // Position 100 is the open end, labelled with the largest value and a "+".
            Assert.Equal("max €10000000000+", maxText.Text);
            AndroidHost.Act(() => min.Drag(0));
            Assert.Equal("min €0", minText.Text);
            // Four drags must raise four Changed events, the two clamped drags included.
            Assert.Equal(4, changes);

            // Opened with no maximum, the max thumb sits at the open end.
            page = InDrawer(main, PriceRangeFragment.NewInstance(0, 10000000000m));
            // Opened with 10000000000 as the max, the thumb starts at 100, the same end the drag
            // reached above.
            Assert.Equal(100, page.View.FindViewById<SeekBar>(Resource.Id.seekBarMaxPrice).Progress);
            Assert.Equal("max €10000000000+", page.View.FindViewById<TextView>(Resource.Id.textMaxPrice).Text);
        }

        /// <summary>
        /// Two groups whose entries the list shows flattened in order: positions 0 and 1 come from
        /// the first group, 2 from the second.
        /// </summary>
        static List<Tuple<int, List<StringId>>> Items() => new List<Tuple<int, List<StringId>>>
        {
            Tuple.Create(0, new List<StringId> { new StringId("Cars", 10), new StringId("Vans", 11) }),
            Tuple.Create(0, new List<StringId> { new StringId("Boats", 20) }),
        };

        [Fact]
        public void SelectListShowsEveryEntryAndReportsTheTappedRowsPosition()
        {
            var main = MainWith(new ResultsProbe());
            var picked = new List<int>();
            var page = InDrawer(main, SelectListFragment.NewInstance(Items(), false, (f, a) => picked.Add(a.selectedIndex)));
            var list = page.View.FindViewById<ListView>(Resource.Id.listvwpropvalues);
            Assert.Equal(new[] { "Cars", "Vans", "Boats" }, Enumerable.Range(0, list.ChildCount).Select(i => ((TextView)list.GetChildAt(i)).Text));
            // Row 2 is tapped with id 20, and the callback must get selectedIndex 2, the position
            // rather than the id.
            AndroidHost.Act(() => list.PerformItemClick(list.GetChildAt(2), 2, 20));
            Assert.Equal(new[] { 2 }, picked);
        }

        [Fact]
        public void StringInputChecksTheStoredSuffixOrElseTheFirstAndReadsItBack()
        {
            var main = MainWith(new ResultsProbe());
            var suffices = new List<StringId> { new StringId("m2", 5), new StringId("acres", 7) };
            var page = InDrawer(main, StringInputFragment.NewInstance("Size", "12", Android.Text.InputTypes.ClassText, 0, suffices, 7, "", ""));
            // The stored suffix 7 matches the "acres" entry, so that entry is the one checked.
            Assert.Equal(7, page.GetSuffix());
            Assert.Equal("12", page.GetValue());

            // The stored suffix 99 matches no id, so the first entry, 5, is checked instead.
            page = InDrawer(main, StringInputFragment.NewInstance("Size", "12", Android.Text.InputTypes.ClassText, 0, suffices, 99, "", ""));
            Assert.Equal(5, page.GetSuffix());
        }
    }
}
