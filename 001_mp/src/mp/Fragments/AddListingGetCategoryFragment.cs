/*
 * Lets the user pick a category for a listing, as one step of a wizard that shares its Model with
 * the other steps. Once the view exists, OnViewCreated fills a list from the cached categories of
 * Model.SectionId. Tapping a row stores its id in Model.CategoryId and advances the wizard, while
 * the button bar's Next and Back only forward to the wizard container.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using RalmeMex;

namespace mp.Fragments
{
    public class AddListingGetCategoryFragment : WizardFragment, IWizardFragment
    {
        public AddListingGetCategoryFragment()
            : base()
        {
        }


        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }


        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
                                          Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_add_listing_get_category, container, false);
        }


        /// <summary>
        /// Both a tap and the Next button advance through the same container call. With no
        /// container attached, a tap only records the category.
        /// </summary>
        void OnCategoryClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            Model.CategoryId = e.Id;
            WizardContainer?.NextClicked();
        }


        public override void NextClicked()
        {
            WizardContainer?.NextClicked();
        }


        public override void BackClicked()
        {
            WizardContainer?.PrevClicked();
        }


        public override bool HasButtonBar()
        {
            return true;
        }


        /// <summary>
        /// Lists the categories of the chosen section from the app's cache; a row's id is its
        /// category id.
        /// </summary>
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Model.SectionId is read as it stands and narrowed to int to choose which cached
            // categories are listed.
            var categories = ((PageLoader)ServiceLocator.Api).Cache.GetSectionCategories((int)Model.SectionId)
                .Select(c => new StringId(c.Name, c.Id)).ToList();
            var adapter = new ItemListAdapter(Context, "");
            // All categories go into a single group keyed 0, so the list shows them as one flat
            // run.
            adapter.InitItems(new List<Tuple<int, List<StringId>>> { Tuple.Create(0, categories) }, false, 0, 0);

            var list = view.FindViewById<ListView>(Resource.Id.categoriesListView);
            list.Adapter = adapter;
            list.ItemClick += OnCategoryClick;
        }
    }
}
