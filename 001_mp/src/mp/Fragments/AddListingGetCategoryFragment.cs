using Android.OS;
using Android.Views;
using Android.Widget;

namespace mp.Fragments
{
    /// <summary>
    /// Wizard step where the seller picks a category. Choosing an item both records it and
    /// advances.
    /// </summary>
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
        /// The adapter row id is used directly as the category id, then the wizard moves on without
        /// the Next button.
        /// </summary>
        void OnCategoryClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            Model.CategoryId = e.Id;
            WizardContainer?.NextClicked();
        }


        /// <summary>
        /// Next and Back only hand off to the container. When no container is attached they do
        /// nothing.
        /// </summary>
        public override void NextClicked()
        {
            WizardContainer?.NextClicked();
        }


        public override void BackClicked()
        {
            WizardContainer?.BackClicked();
        }


        public override bool HasButtonBar()
        {
            return true;
        }
    }
}
