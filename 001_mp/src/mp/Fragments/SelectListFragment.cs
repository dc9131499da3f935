/*
 * Shows rows of StringId items, grouped in int-keyed lists, in a ListView and reports taps. Every
 * setting goes through InitInstance, which also writes it into the Arguments bundle. OnCreateView
 * reloads that bundle, or the saved instance state, before inflating the chosen layout, and
 * OnViewCreated builds an ItemListAdapter from the loaded fields. A tap raises SelectionChanged
 * with the row position. The handler is attached by NewInstance, held only by this instance and
 * not part of any bundle, so a recreated fragment starts without one.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;

using RalmeMex;

namespace mp.Fragments
{
    /// <summary>
    /// A tapped row: selectedIndex is its list position, and selected says that it was chosen.
    /// </summary>
    public class SelectListEventArgs
    {
        public int selectedIndex;
        public bool selected;
    }

    public partial class SelectListFragment : BaseFragment
    {
        public enum SelectionMode
        {
            NoSelection,
            SingleSelection,
            MultiSelection,
            GroupedSingleSelection
        }

        /// <summary>
        /// Each tuple pairs an int with a list of rows; ListingSortContainerFragment passes a
        /// single tuple keyed 0. The rows are kept as JSON in the bundles.
        /// </summary>
        List<Tuple<int, List<StringId>>>Items;
        protected bool HasDefault;
        protected int ItemTemplateResId;
        protected int HeadingTemplateResId;
        protected int TemplateResId;
        protected bool HeadingClickable;
        protected SelectionMode Mode = SelectionMode.NoSelection;
        protected ListView ListVw;

        const string argItems = "items";
        const string argMode = "mode";
        const string argHasDefault = "hasdefault";
        const string argTemplateResId = "templateresid";
        const string argItemTemplateResId = "itemtemplateresid";
        const string argHeadingTemplateResId = "headingtemplateresid";
        const string argHeadingClickable = "headingclickable";


        public delegate void SelectionChangedEventHandler(SelectListFragment f, SelectListEventArgs args);
        public event SelectionChangedEventHandler SelectionChanged;


        /// <summary>
        /// The shortest form: no selection mode, the standard fragment_selectlist layout and
        /// headings that can't be clicked.
        /// </summary>
        public void InitInstance(bool fromSearch, List<Tuple<int, List<StringId>>> items, bool hasDefault, int itemTemplateResId, int headingTemplateResId) {
                InitInstance(fromSearch, items, hasDefault, SelectionMode.NoSelection, Resource.Layout.fragment_selectlist, itemTemplateResId, headingTemplateResId, false);
        }

        public void InitInstance(bool fromSearch, List<Tuple<int, List<StringId>>> items, bool hasDefault, SelectionMode selectionmode, int itemTemplateResId, int headingTemplateResId, bool headingClickable)
        {
            InitInstance(fromSearch, items, hasDefault, selectionmode, Resource.Layout.fragment_selectlist, itemTemplateResId, headingTemplateResId, headingClickable);
        }

        /// <summary>
        /// Nulls take defaults: NoSelection, the fragment_selectlist layout, 0 for both templates
        /// and false for HeadingClickable.
        /// </summary>
        public void InitInstance(bool fromSearch, List<Tuple<int, List<StringId>>> items, bool hasDefault, SelectionMode? selectionmode, int? templateResId, int? itemTemplateResId, int? headingTemplateResId, bool? headingClickable)
        {
            Items = items;
            HasDefault = hasDefault;
            Mode = selectionmode == null? SelectionMode.NoSelection : (SelectionMode)selectionmode;
            TemplateResId = templateResId == null? Resource.Layout.fragment_selectlist : (int)templateResId;
            ItemTemplateResId = itemTemplateResId == null? 0 : (int)itemTemplateResId;
            HeadingTemplateResId = headingTemplateResId == null ? 0 : (int)headingTemplateResId;
            HeadingClickable = headingClickable == null? false : (bool)headingClickable;

            // A fresh Bundle replaces any earlier Arguments, so the last InitInstance call wins.
            // OnCreateView reads this bundle when there is no saved state.
            Bundle args = new Bundle();
            SaveState(args);
            this.Arguments = args;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Must run before Inflate, because TemplateResId comes from the bundle. With a null
            // bundle only TemplateResId gets its default.
            LoadState(savedInstanceState ?? this.Arguments);

            View view = inflater.Inflate(TemplateResId, container, false);
            return view;
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            SaveState(outState);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            ListVw = view.FindViewById<ListView>(Resource.Id.listvwpropvalues);

            // A layout without the listvwpropvalues view gets no adapter and raises no
            // SelectionChanged.
            if (ListVw != null)
            {
                ItemListAdapter adapter = new ItemListAdapter(Context, "");
                adapter.InitItems(Items, HasDefault, ItemTemplateResId, HeadingTemplateResId);
                ListVw.Adapter = adapter;
                ListVw.ItemClick += List_ItemClick;
            }
        }

        /// <summary>
        /// selected is always true here. e.Position is the adapter position, which the handlers use
        /// as an index into their own lists.
        /// </summary>
        private void List_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            SelectListEventArgs args = new SelectListEventArgs();
            args.selectedIndex = e.Position;
            args.selected = true;
            SelectionChanged?.Invoke(this, args);
        }


        /// <summary>
        /// Mode is stored as its int value and read back with a cast; Items goes through JSON.
        /// </summary>
        protected void SaveState(Bundle b)
        {
            b.PutString(argItems, JsonConvert.SerializeObject(Items));
            b.PutBoolean(argHasDefault, HasDefault);
            b.PutInt(argMode, (int)Mode);
            b.PutInt(argItemTemplateResId, ItemTemplateResId);
            b.PutInt(argHeadingTemplateResId, HeadingTemplateResId);
            b.PutInt(argTemplateResId, TemplateResId);
            b.PutBoolean(argHeadingClickable, HeadingClickable);
        }

        public static SelectListFragment NewInstance(List<Tuple<int, List<StringId>>> items, bool fromSearch, SelectionChangedEventHandler handler)
        {
            var f = new SelectListFragment();
            f.InitInstance(fromSearch, items, false, null, null, null, null, null);
            f.SelectionChanged += handler;
            return f;
        }

        /// <summary>
        /// The list with the given selection mode and item template; the selector drawable has
        /// nowhere to go in this fragment's state and is not kept.
        /// </summary>
        public static SelectListFragment NewInstance(List<Tuple<int, List<StringId>>> items, bool fromSearch, SelectionChangedEventHandler handler, SelectionMode mode, int selectorDrawable, int itemLayout)
        {
            var f = new SelectListFragment();
            f.InitInstance(fromSearch, items, false, mode, null, itemLayout, null, null);
            f.SelectionChanged += handler;
            return f;
        }

        protected void LoadState(Bundle b)
        {
            if (b != null)
            {
                // Rows are rebuilt from JSON, so they are new StringId objects, not the ones the
                // caller passed.
                Items = JsonConvert.DeserializeObject<List<Tuple<int, List<StringId>>>>(b.GetString(argItems));
                HasDefault = b.GetBoolean(argHasDefault);
                Mode = (SelectionMode)b.GetInt(argMode);
                ItemTemplateResId = b.GetInt(argItemTemplateResId);
                HeadingTemplateResId = b.GetInt(argHeadingTemplateResId);
                TemplateResId = b.GetInt(argTemplateResId);
                HeadingClickable = b.GetBoolean(argHeadingClickable);
            }
            else
            {
                TemplateResId = Resource.Layout.fragment_selectlist;
            }
        }

        /// <summary>
        /// Shows the given rows in place of the current ones.
        /// </summary>
        public void UpdateData(List<Tuple<int, List<StringId>>> items)
        {
            // ListVw is set only in OnViewCreated, so this needs the view to exist. Because
            // SaveState reads Items, a later save keeps the new rows, while the Arguments still
            // hold the first ones.
            Items = items;
            ItemListAdapter adapter = new ItemListAdapter(Context, "");
            adapter.InitItems(Items, HasDefault, ItemTemplateResId, HeadingTemplateResId);
            ListVw.Adapter = adapter;
        }
    }
}
