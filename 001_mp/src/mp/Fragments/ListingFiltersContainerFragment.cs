/*
 * Hosts the filters flyout. A ListingFiltersViewModel records whether the home filter page is
 * showing and which title to show, and it is kept across recreation as JSON in the fragment's
 * bundle. OnViewCreated loads that model, wires the top bar and puts the home page into the
 * innerFragment child container: listings or jobs filters, chosen by FiltersType. Sub-pages call
 * ShowFilterPage to replace the inner page with a slide animation, and HomeFilter to come back.
 * Each switch updates the model before RefreshTitles reads it. When the flyout closes,
 * FlyoutClosed returns to the home page and passes the filterable page found under innerFragment
 * to ActionExecutor.
 */
using System;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using System.Net.Http;
using Android.Content;
using Android.Net;
using RalmeMex;
using Newtonsoft.Json;
using mp.Activities;
using mp.Core.ViewModels;

namespace mp.Fragments
{
    public partial class ListingFiltersContainerFragment : BaseFragment, IFilterContainer
    {
        TextView done;
        ImageView back;
        TextView titleText;

        /// <summary>
        /// Bundle key under which SaveState writes the model as JSON and LoadState reads it back.
        /// </summary>
        const string argModel = "model";

        private void SaveState(Bundle b)
        {
            if (b != null)
            {
                b.PutString(argModel, JsonConvert.SerializeObject(model));
            }
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.fragment_listingfilterscontainer, container, false);

            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // The model must be loaded before HomeFilter and RefreshTitles below, because both
            // read it. Saved instance state wins over the Arguments, and with neither LoadState
            // builds a fresh model.
            LoadState(savedInstanceState ?? this.Arguments);

            done = view.FindViewById<TextView>(Resource.Id.doneButton);
            done.Click += Done_Click;

            back = view.FindViewById<ImageView>(Resource.Id.back);
            back.Click += Back_Click;

            // The view with the reset button id holds the title. On a sub-page a tap on it goes
            // back, as TitleText_Click shows.
            titleText = view.FindViewById<TextView>(Resource.Id.resetButton);
            titleText.Click += TitleText_Click;

            // The first page has no animation: with animate false both animation ids stay 0, and
            // because innerFragment is still empty the page is added rather than replaced.
            HomeFilter(false);

            RefreshTitles();
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            // Writing the model here lets LoadState restore the home-page flag and the title after
            // recreation.
            SaveState(outState);
        }

        private void Back_Click(object sender, EventArgs e)
        {
            Back();
        }

        /// <summary>
        /// Shows the home page for the model's FiltersType: listings filters for Classifieds, jobs
        /// filters for any other type. The empty title makes ShowFilterPage fall back to the
        /// generic filters string.
        /// </summary>
        public void HomeFilter(bool animate=true)
        {
            BaseFragment f;
            if (model.FiltersType == EFiltersType.Classifieds)
            {
                f = new ListingFiltersFragment();
            }
            else {
                f = new JobFiltersFragment();

            }
            ShowFilterPage(f, "", "", animate);
        }

        public void ShowFilterPage(BaseFragment fragment, string title, string tag, bool animate)
        {
            // This flag has to be set before the animation choice, because that reads it from the
            // model.
            model.IsHomeFilter = fragment is ListingFiltersFragment || fragment is JobFiltersFragment;
            // An empty title, such as the one HomeFilter passes, falls back to the filters string
            // resource.
            model.Title = title.Length > 0 ? title : GetString(Resource.String.filters);


            // The slides mirror each other. Opening a sub-page enters with screenleft and exits
            // with screenright, and returning to a home page swaps them. With animate false both
            // ids stay 0 and no custom animation is set.
            int enteranimid = 0, exitanimid = 0;
            if (animate)
            {
                enteranimid = Resource.Animation.screenleft;
                exitanimid = Resource.Animation.screenright;
                if (model.IsHomeFilter)
                {
                    enteranimid = Resource.Animation.screenright;
                    exitanimid = Resource.Animation.screenleft;
                }
            }


            AndroidX.Fragment.App.Fragment f = ChildFragmentManager.FindFragmentById(Resource.Id.innerFragment);

            // The first page is added without animations. Later pages replace the current one, so
            // only one page sits in innerFragment.
            if (f == null)
            {
                ChildFragmentManager.BeginTransaction()
            .Add(Resource.Id.innerFragment, fragment)
            .Commit();
            } else {
                AndroidX.Fragment.App.FragmentTransaction fm = ChildFragmentManager.BeginTransaction();
                if (enteranimid != 0 || exitanimid != 0)
                {
                    fm.SetCustomAnimations(enteranimid, exitanimid);
                }
            fm.Replace(Resource.Id.innerFragment, fragment)
            .Commit();
            }

            RefreshTitles();
        }

        /// <summary>
        /// Does nothing until OnViewCreated has found the views, since ShowFilterPage can run
        /// before then. The back arrow is hidden on the home page, which has nowhere to go back to.
        /// </summary>
        private void RefreshTitles()
        {
            if (titleText == null)
                return;

            if (model.IsHomeFilter)
            {
                back.Visibility = ViewStates.Gone;
            } else {
                back.Visibility = ViewStates.Visible;
            }
 
            titleText.Text = model.Title;
        }

        private void Done_Click(object sender, EventArgs e)
        {
            Done();
        }

        /// <summary>
        /// A tap on the title goes back only from a sub-page; on the home page it does nothing.
        /// </summary>
        private void TitleText_Click(object sender, EventArgs e)
        {
            if (!model.IsHomeFilter)
            {
                Back();
            }
        }

        private void Back()
        {
            HomeFilter(true);
        }

        /// <summary>
        /// Resets the flyout to its home page without animation so that it reopens there, then
        /// passes on the current filterable page.
        /// </summary>
        public void FlyoutClosed()
        {
            HomeFilter(false);
            ExecActionLater();
        }

        /// <summary>
        /// Looks up innerFragment through the activity's SupportFragmentManager. Only a fragment
        /// that implements IFilterableFragment goes to ActionExecutor.HandleEvent; anything else,
        /// null included, is skipped.
        /// </summary>
        private void ExecActionLater()
        {
            AndroidX.Fragment.App.Fragment current = Activity.SupportFragmentManager.FindFragmentById(Resource.Id.innerFragment);
            var l = current as IFilterableFragment;
            if (l != null)
            {
                ActionExecutor.HandleEvent(l);
            }
        }

        /// <summary>
        /// Shared state of the flyout. It is null until LoadState runs in OnViewCreated, and
        /// HomeFilter, ShowFilterPage and RefreshTitles then read it.
        /// </summary>
        ListingFiltersViewModel model;

        /// <summary>
        /// The model that SaveState kept; without one, a new model for the list on screen: the
        /// jobs filters for a jobs list, else the listings filters.
        /// </summary>
        private void LoadState(Bundle b)
        {
            string json = b?.GetString(argModel);
            if (json != null)
            {
                model = JsonConvert.DeserializeObject<ListingFiltersViewModel>(json);
            }
            else
            {
                // With no saved model, the type follows the fragment in the activity's
                // frame_container: an IFilterableJobsFragment there means jobs filters.
                bool jobs = Activity.SupportFragmentManager.FindFragmentById(Resource.Id.frame_container) is IFilterableJobsFragment;
                model = new ListingFiltersViewModel { FiltersType = jobs ? EFiltersType.Jobs : EFiltersType.Classifieds };
            }
        }

        /// <summary>
        /// Done closes the filters; the host tells the list on screen.
        /// </summary>
        private void Done()
        {
            ((IFilterActivity)Activity).CloseFilters();
        }
    }
}
