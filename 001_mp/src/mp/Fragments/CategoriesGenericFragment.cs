using Android.Content;
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.Widget;
using AndroidX.Lifecycle;
using Autofac;
using Java.Lang;
using RalmeMex;
using mp.Core.Models;
using mp.Core.ViewModels;
using Newtonsoft.Json;
using System.Threading.Tasks;


using Fragment = AndroidX.Fragment.App.Fragment;

namespace mp.Fragments
{
    public abstract partial class CategoriesGenericFragment : BaseFragment
    {
        /// <summary>
        /// Bundle key for the JSON-serialized Model, read back through LoadInstanceState.
        /// </summary>
        private const string TAG_MODEL = "model";

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View root = inflater.Inflate(Resource.Layout.generic_fragment, container, false);

            return root;
        }

        public async override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // After a recreation the model comes from the bundle and no reload happens; only a
            // first creation fetches the model and builds the child list.
            if (savedInstanceState != null)
            {
                LoadInstanceState(savedInstanceState);
            }
            else
            {
                LoadInstanceState(Arguments);

                //update ViewModel
                await UpdateViewModel();

                // Runs after the awaited update, so the child list is built from the refreshed
                // model.
                LoadData();
            }
        }

        private void SaveInstanceState(Bundle outState)
        {
            if (outState != null)
            {
                //save other view props
                outState.PutString(TAG_MODEL, JsonConvert.SerializeObject(Model));
            }
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            SaveInstanceState(outState);
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
        }

        public int GetCategoryCount()
        {
            return ResponseDataWrapper.GetNumCategories(Model);
        }

        private void LoadData()
        {
            try
            {
                BaseFragment controlFrag;
                // With at least one category a selectable list is shown; with none, the empty
                // list's screen showing the "no items" text takes its place.
                if (ResponseDataWrapper.GetNumCategories(Model) > 0)
                {
                    controlFrag = SelectListFragment.NewInstance(ResponseDataWrapper.GetPrimaryCategoryList(Model), true, OnItemSelected);
                }
                else
                {
                    controlFrag = SelectListEmptyFragment.NewInstance(GetString(Resource.String.NoItems));
                }

                //we are no longer storing these in the back-stack - switching fragments back and forth recreates the fragment
                SwitchChildFragment(Resource.Id.container, controlFrag, "", 0, 0);
            }
            catch (NullPointerException)
            {
                //this happens on some devices when we overplay the fragments with a transaction
            }
            catch (IllegalStateException)
            {
                //handle the exception type we know about and let the appliation crash on other types...
            }
        }

#if MULTI_PICKER
        // Nothing calls it, and MultiPickerActivity exists nowhere.
        private void OnListViewItemClicked()
        {
            //open multi-picker activity
            Intent mpickerIntent = MultiPickerActivity.GetIntent(this.Activity, ResponseDataWrapper.GetPrimaryCategoryList(Model), ResponseDataWrapper.GetStoreList(Model), Model.BannerUrl);
            StartActivity(mpickerIntent);
        }
#endif

        private async Task UpdateViewModelForPopular()
        {
            //update ViewModel
            await UpdateViewModel();

            // Looks up the current child in the container; if it is not a
            // SelectListFragment, or nothing is there, the update is skipped.
            SelectListFragment fragment = SupportUI.SafeGetSupportFragmentManager(this).FindFragmentById(Resource.Id.container) as SelectListFragment;

            fragment?.UpdateData(ResponseDataWrapper.GetPrimaryCategoryList(Model));
        }

        /// <summary>
        /// The categories of the tab's mode (recent or popular), each with its section.
        /// </summary>
        protected CategoriesListViewModel Model = new CategoriesListViewModel { CurrentSection = -1, CurrentCategory = -1, ParentSectionID = -1 };

        /// <summary>
        /// A tab that lists the categories of the given mode; the mode goes in with the model.
        /// </summary>
        public static T NewInstance<T>(CategoriesViewMode mode) where T : CategoriesGenericFragment, new()
        {
            var fragment = new T();
            fragment.Model.Mode = mode;
            var args = new Bundle();
            fragment.SaveInstanceState(args);
            fragment.Arguments = args;
            return fragment;
        }

        /// <summary>
        /// The base state, then the model stored under TAG_MODEL.
        /// </summary>
        private new void LoadInstanceState(Bundle bundle)
        {
            base.LoadInstanceState(bundle);
            string json = bundle?.GetString(TAG_MODEL);
            if (json != null)
            {
                Model = JsonConvert.DeserializeObject<CategoriesListViewModel>(json);
            }
        }

        private async Task UpdateViewModel()
        {
            await Model.RefreshModel(RealHostActivity, System.Threading.CancellationToken.None);
        }

        /// <summary>
        /// A tapped category opens its listings on the main screen and becomes a recent category
        /// (the section id goes in Timestamp).
        /// </summary>
        private void OnItemSelected(SelectListFragment sender, SelectListEventArgs args)
        {
            SectionCategory selected = Model.SectionCategories[args.selectedIndex];
            Activity.SupportFragmentManager.AddOrReplaceFragment(Resource.Id.frame_container, ListingsFragment.NewInstance(new PageFilters { SectionId = selected.SectionId, CategoryId = selected.CategoryId }, false), null);
            LocalCache.AddRecentItem(selected.CategoryId, selected.SectionId);
        }
    }
}
