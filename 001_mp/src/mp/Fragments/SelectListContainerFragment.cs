/*
 * Shows a titled picker that hosts a SelectListFragment in a child container and removes itself
 * once a choice is made or cancel is tapped. The heading, grouped items, an id and a parent
 * fragment id come from the arguments or saved state, with the items carried as a JSON string.
 * OnViewStateRestored loads that state, sets the heading and adds the child list, which the child
 * fragment manager keeps across recreation.
 */
using System;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Newtonsoft.Json;
using System.Collections.Generic;
using RalmeMex;

namespace mp.Fragments {
    public partial class SelectListContainerFragment : BaseFragment {
        #region Constructors
        public SelectListContainerFragment() {
        }
        #endregion

        #region Fields
        TextView buttonCancel;
        const string SAVE_ID = "id";
        const string SAVE_HEADING = "heading";
        const string SAVE_ITEMS = "items";
        const string SAVE_PARENTFRAGMENTID = "parentfragmentid";
        /// <summary>
        /// Filled from the SAVE_ID entry, which SaveState writes from this fragment's own Id.
        /// </summary>
        int itemId;
        string heading;
        int parentFragmentId;
        #endregion


        #region Event Handlers
        public override void OnCreate(Bundle savedInstanceState) {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {
            return inflater.Inflate(Resource.Layout.fragment_select_list_container, container, false);
        }

        public override void OnSaveInstanceState(Bundle outState) {
            base.OnSaveInstanceState(outState);
            SaveState(outState);
        }

        public override void OnViewStateRestored(Bundle savedInstanceState) {
            base.OnViewStateRestored(savedInstanceState);
            LoadState(savedInstanceState ?? Arguments);
            // View is available here because this callback runs after OnViewCreated, so the
            // heading can be set from the freshly loaded state.
            View.FindViewById<TextView>(Resource.Id.paneHeading).Text = heading;
            show_SelectListFragment();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Writes the heading, items and parent id along with this fragment's Id. LoadState reads
        /// them back under the same keys and turns the items back from JSON.
        /// </summary>
        void SaveState(Bundle b) {
            if(b != null) {
                b.PutInt(SAVE_ID, Id);
                b.PutString(SAVE_HEADING, heading);
                b.PutString(SAVE_ITEMS, JsonConvert.SerializeObject(items));
                b.PutInt(SAVE_PARENTFRAGMENTID, parentFragmentId);
            }
        }

        public override void OnAttach(Context context) {
            base.OnAttach(context);
        }

        /// <summary>
        /// Place a SelectListFragment into the container.
        /// </summary>
        void show_SelectListFragment() {
            // After recreation the child fragment manager has already restored the list, so a new
            // one is created and added only when none is found; this avoids a second copy.
            if(!(ChildFragmentManager.FindFragmentById(Resource.Id.fragment_select_list_container) is SelectListFragment frag)) {
                // The callback closes this picker; the last three arguments choose grouped single
                // selection and the drawable and layout used for the rows.
                frag = SelectListFragment.NewInstance(items, false, 
                    frag_SelectList_Changed, 
                    SelectListFragment.SelectionMode.GroupedSingleSelection, 
                    Resource.Drawable.listselectorsectionbackground, 
                    Resource.Layout.adapter_item_select_list_container_item);
                ChildFragmentManager.BeginTransaction().Add(Resource.Id.fragment_select_list_container, frag).Commit();
            }
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState) {
            base.OnViewCreated(view, savedInstanceState);

            // set the cancel button handler
            buttonCancel = view.FindViewById<TextView>(Resource.Id.buttonCancel);
            buttonCancel.Click += buttonCancel_Click;

            // set the heading
            var pane = view.FindViewById<TextView>(Resource.Id.paneHeading);
            // heading is loaded from saved state or arguments in OnViewStateRestored, which sets the
            // text again. If neither has set it, the heading stays empty.
            pane.Text = heading;
        }

        SelectListFragment get_SelectListFragment()
        {
            return ChildFragmentManager.FindFragmentById(Resource.Id.fragment_select_list_container) as SelectListFragment;
        }

        void buttonCancel_Click(object sender, EventArgs e) {
            Dismiss();
        }
        #endregion

        /// <summary>
        /// Each group pairs an int with its StringId entries; it is serialized in SaveState and
        /// read back in LoadState.
        /// </summary>
        List<Tuple<int, List<StringId>>> items;

        void LoadState(Bundle b) {
            if(b != null) {
                itemId = b.GetInt(SAVE_ID);
                heading = b.GetString(SAVE_HEADING);
                items = JsonConvert.DeserializeObject<List<Tuple<int, List<StringId>>>>(b.GetString(SAVE_ITEMS));
                parentFragmentId = b.GetInt(SAVE_PARENTFRAGMENTID);
            }
        }

        /// <summary>
        /// A choice in the list closes the picker.
        /// </summary>
        void frag_SelectList_Changed(SelectListFragment sender, SelectListEventArgs args) {
            Dismiss();
        }

        void Dismiss() {
            // Removes this fragment through the manager that holds it, so the picker closes the
            // same way after cancel or a choice.
            ParentFragmentManager.BeginTransaction().Remove(this).Commit();
        }
    }
}
