using System;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using mp.Custom;
using mp.Droid.Custom;
using mp.Droid.Fragments.Tv;
using mp.Presenter;
using Newtonsoft.Json;
using mp.Activities;
using mp.Utils.Data;
using mp.Utils.Data.Repository;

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

        private async void ContainerView_OnItemSelected(SelectListFragment arg1, SelectListEventArgs arg2)
        {
            try
            {
                // Only selections made by the user load an item; programmatic selection changes
                // are ignored.
                if (arg2.ChangedByUser)
                {
                    await LoadContainerItemAsync(arg2.RowIndex);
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

        private void ShowSearch()
        {
            Intent intent = ActivityTransition.CreateSearchIntent(Activity, _model.ParentSectionID, _model.CurrentSectionID);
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
    }
}
