/*
 * Runs mobile-number validation as three panes in a ViewPager2 that the user can't swipe.
 * InitModel loads the validation status into the model, InitUI maps that status to a starting
 * pane, and NextStep moves forward one pane at a time. Each pane is handed this fragment's Model
 * when the adapter creates it.
 */
using System.Net;
using System.Threading.Tasks;
using AndroidX.Fragment.App;
using AndroidX.ViewPager2.Widget;
using mp.Adapters;
using mp.Core.ViewModels;

namespace mp.Fragments {
    public partial class ValidateMobileFragment : BaseValidateMobileFragment {
        public static ValidateMobileFragment NewInstance() {
            return new ValidateMobileFragment();
        }

        public override void OnCreate(Android.OS.Bundle savedInstanceState) {
            base.OnCreate(savedInstanceState);
        }

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState) {
            return inflater.Inflate(Resource.Layout.fragment_validate_mobile, container, false);
        }

        ViewPager2 viewPager;

        public override void OnViewCreated(Android.Views.View view, Android.OS.Bundle savedInstanceState) {
            base.OnViewCreated(view, savedInstanceState);

            this.viewPager = view.FindViewById<ViewPager2>(Resource.Id.viewpager0001);
            this.viewPager.Adapter = new MyPagerAdapter(this);

            // prevent the user from swiping between panes
            this.viewPager.UserInputEnabled = false;
        }

        public override void InitUI() {
            if (Model.Status.Status == RalmeMex.EMobileValidationStatus.ValidationRequired) {
                // show the first pane
                Model.CurrentPage = 0;
            }
            else if (Model.Status.Status == RalmeMex.EMobileValidationStatus.ValidationStarted
                    || Model.Status.Status == RalmeMex.EMobileValidationStatus.ValidationFailed) {
                // show the second pane
                Model.CurrentPage = 1;
            }
            else {
                // show the third pane
                Model.CurrentPage = 2;
            }
            // Passing false jumps straight to the pane without the scroll animation, while
            // NextStep passes true.
            viewPager.SetCurrentItem(Model.CurrentPage, false);
        }

        /// <summary>
        /// With ItemCount 3, CurrentPage stops at 2, so calling this on the last pane changes
        /// nothing.
        /// </summary>
        public void NextStep() {
            if (Model.CurrentPage < viewPager.Adapter.ItemCount - 1) {
                Model.CurrentPage++;
                viewPager.SetCurrentItem(Model.CurrentPage, true);
            }
        }

        /// <summary>
        /// Loads the validation status of the user's number, which picks the starting pane.
        /// </summary>
        protected override async Task InitModel() {
            var client = ClientFact.FetchByCode(AuthorizationProvider.Get(Activity), 0, RealHostActivity, ClientSettings.Get(Activity));
            var result = await client.GetMobileValidationStatus(LocalCache.GetLoginId());
            // Any other status or a null body leaves Model.Status as it was, and InitUI then picks
            // a pane from that.
            if (result.Item1 == HttpStatusCode.OK && result.Item2 != null) {
                Model.Status = result.Item2;
            }
        }

        /// <summary>
        /// Takes the model a step has moved on.
        /// </summary>
        public void UpdateModel(ValidateMobileViewModel model) {
            // InstantiateItem copies the Model reference only when a pane is created.
            Model = model;
        }

        /// <summary>
        /// The three panes, each sharing this fragment's model.
        /// </summary>
        class MyPagerAdapter : SmartFragmentStateAdapter {
            readonly ValidateMobileFragment _host;

            public MyPagerAdapter(ValidateMobileFragment host) : base(host) {
                _host = host;
            }

            /// <summary>
            /// Sets the step count that also bounds NextStep.
            /// </summary>
            public override int ItemCount => 3;

            /// <summary>
            /// Positions 0 and 1 give steps one and two, and any other position gives step three.
            /// </summary>
            public override Fragment InstantiateItem(int position) {
                BaseValidateMobileFragment step;
                if (position == 0)
                    step = new ValidateMobileStep1Fragment();
                else if (position == 1)
                    step = new ValidateMobileStep2Fragment();
                else
                    step = new ValidateMobileStep3Fragment();
                step.Model = _host.Model;
                return step;
            }
        }
    }
}
