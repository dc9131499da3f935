using System;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using mp.Core.Models;
using mp.Core.ViewModels;
using Newtonsoft.Json;
using mp.Activities;

namespace mp.Fragments
{
    public partial class CategoriesBrowseFragment : BaseFragment
    {
        /// <summary>
        /// Key under which the whole serialized model is stored in both the arguments bundle and
        /// the saved state.
        /// </summary>
        private const string ModelKey = "model";

        /// <summary>
        /// A section id of -1 is stored as the current section before the model is serialized into
        /// Arguments, so a new fragment starts from that id.
        /// </summary>
        public static CategoriesBrowseFragment NewInstance(long sectionId = -1)
        {
            CategoriesBrowseFragment category = new CategoriesBrowseFragment();
            category._model.CurrentSection = sectionId;

            Bundle args = new Bundle();

            category.SaveViewData(args);

            category.Arguments = args;

            return category;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.CategoriesBrowseFragment, container, false);

            return view;
        }

        public override async void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            FindViews(view);

            // Saved state wins over Arguments because it holds the latest model; sections load
            // only on first open, not when restored.
            if (savedInstanceState != null)
                RestoreViewData(savedInstanceState);
            else
            {
                RestoreViewData(Arguments);
                await LoadSectionsAsync();
            }

            // Runs after the awaited load, since async void lets the lifecycle continue while the
            // load is pending.
            RefreshUserInterface(false, false);
        }


        public override void OnAttach(Context context)
        {
            base.OnAttach(context);
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            // Saving the model after the base call lets a rebuilt screen resume in the same
            // section.
            SaveViewData(outState);
        }

        private void SaveViewData(Bundle st)
        {
            st?.PutString(ModelKey, JsonConvert.SerializeObject(_model));
        }

        private async void ContainerView_OnItemSelected(SelectListFragment sender, SelectListEventArgs args)
        {
            try
            {
                // Only selections made by the user load an item; programmatic selection changes
                // are ignored.
                if (args.selected)
                {
                    await LoadContainerItemAsync(args.selectedIndex);
                }
            }
            catch
            {
                // Any failure while loading is caught here, because an exception escaping async
                // void would not reach a caller.
                RefreshUserInterface(false, true);
            }
        }


        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                default:
                    return base.OnOptionsItemSelected(item);

                case (Android.Resource.Id.Home):

                    // Returning false when there is no parent leaves the back arrow to other
                    // handlers.
                    if (CanGoUp())
                    {
                        // Not awaited, so true is returned before the parent section finishes
                        // loading.
                        GoUp();
                        return true;
                    }
                    return false;
            }
        }

        public bool CanGoUp()
        {
            // A parent id of -1 means the current section has no parent.
            return _model.ParentSectionID != -1;
        }

        public async Task GoUp()
        {
            await LoadSectionsAsync(_model.ParentSectionID);
        }

#if SEARCH_INTENT
        // Nothing calls these, and ActivityTransition.CreateSearchIntent exists nowhere.
        private void ShowSearch()
        {
            Intent intent = ActivityTransition.CreateSearchIntent(Activity, _model.ParentSectionID, _model.CurrentSection);
            StartActivity(intent);
        }

        private async Task ActionButtonHiddenClick()
        {
            if(_model.ParentSectionID == UserSection.TopSection.SectionID)
            {
                await LoadSectionsAsync();
            }
            else
            {
                await LoadSectionsAsync(_model.ParentSectionID);
            }
        }
#endif

        CategoriesListViewModel _model = new CategoriesListViewModel { CurrentSection = -1, CurrentCategory = -1, ParentSectionID = -1 };

        ExpandableListView sectionList;
        TextView errorText;

        /// <summary>
        /// Finds the list of sections (each opening to its categories) and the error line.
        /// </summary>
        void FindViews(View view)
        {
            sectionList = view.FindViewById<ExpandableListView>(Resource.Id.sectionList);
            errorText = view.FindViewById<TextView>(Resource.Id.errorText);
            sectionList.ChildClick += SectionList_ChildClick;
        }

        /// <summary>
        /// A category under a section opens its listings on the main screen and becomes a recent
        /// category (the section id goes in Timestamp).
        /// </summary>
        void SectionList_ChildClick(object sender, ExpandableListView.ChildClickEventArgs e)
        {
            long sectionId = ((PageLoader)ServiceLocator.Api).Cache.GetSectionIdAt(e.GroupPosition);
            Activity.SupportFragmentManager.AddOrReplaceFragment(Resource.Id.frame_container, ListingsFragment.NewInstance(new PageFilters { SectionId = sectionId, CategoryId = e.Id }, false), null);
            LocalCache.AddRecentItem(e.Id, sectionId);
        }

        void RestoreViewData(Bundle b)
        {
            string json = b?.GetString(ModelKey);
            if (json != null)
                _model = JsonConvert.DeserializeObject<CategoriesListViewModel>(json);
        }

        /// <summary>
        /// Loads every section and category (the All mode: the app's cache, fetched first when it
        /// holds none) and moves to the section: the top lists the sections, a section opens to its
        /// categories. The top has no parent; a section's parent is the top.
        /// </summary>
        async Task LoadSectionsAsync(long sectionId = UserSection.TopSection.SectionID)
        {
            await _model.InitModel(CategoriesViewMode.All, sectionId, -1, RealHostActivity, System.Threading.CancellationToken.None);
            _model.ParentSectionID = sectionId == UserSection.TopSection.SectionID ? -1 : UserSection.TopSection.SectionID;
            RefreshUserInterface(false, false);
        }

        /// <summary>
        /// A row of the top level is a section: the list moves down into it.
        /// </summary>
        async Task LoadContainerItemAsync(int row)
        {
            await LoadSectionsAsync(((PageLoader)ServiceLocator.Api).Cache.GetSectionIdAt(row));
        }

        /// <summary>
        /// Shows the sections of the app's cache, the current one opened to its categories, or the
        /// error line when the load failed; nothing while loading.
        /// </summary>
        void RefreshUserInterface(bool loading, bool failed)
        {
            errorText.Visibility = failed ? ViewStates.Visible : ViewStates.Gone;
            sectionList.Visibility = loading || failed ? ViewStates.Gone : ViewStates.Visible;
            if (loading || failed)
                return;

            var cache = ((PageLoader)ServiceLocator.Api).Cache;
            sectionList.SetAdapter(new SectionListAdapter(Context, cache));
            for (int i = 0; i < cache.GetSectionCount(); i++)
            {
                if (cache.GetSectionIdAt(i) == _model.CurrentSection)
                    sectionList.ExpandGroup(i);
            }
        }
    }
}
