namespace mp.Fragments
{
    using System;

    using Android.Content;
    using Android.OS;
    using Android.Runtime;
    using Android.Util;
    using Android.Views;
    using Android.Widget;

    using System.Collections.Generic;
    using System.Linq;

    using mp.Activities;
    using mp.Controls;
    using mp.Core.Models;
    using RalmeMex;

    /// <summary>
    /// Job Filters Fragment.
    /// </summary>
    public partial class JobFiltersFragment : BaseFragment
    {
        // Filter Constants
        public const string FILTER_CATEGORY = "category";
        public const string FILTER_REGION = "region";
        public const string FILTER_JOBTYPE = "jobtype";
        public const string FILTER_EDUCATIONLEVEL = "educationlevel";
        public const string FILTER_ADDEDTOSITE = "addedtosite";

        /// <summary>
        /// Initialises a new instance of the <see cref="JobFiltersFragment"/> class.
        /// </summary>
        public JobFiltersFragment()
        {
            // The cache is assigned in the constructor, so it is available before any lifecycle
            // method runs.
            this.MyCache = this.GetCache();
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        /// <inheritdoc/>
        public override View OnCreateView(
            LayoutInflater inflater,
            ViewGroup container,
            Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.fragment_jobfilters, container, false);
            return view;
        }

        /// <summary>
        /// Syncronises the interface.
        /// </summary>
        private void Sync()
        {
            // Each row's subtitle shows the filter's label, and its tick is set only when at least
            // one value is selected.
            this.Category.SubTitle = this.Model.GetCategoriesString();
            this.Category.SetChecked(this.Model.CategoryId.Length > 0);

            this.Area.SubTitle = this.Model.GetRegionString();
            this.Area.SetChecked(this.Model.RegionId.Length > 0);

            this.JobType.SubTitle = this.Model.GetJobTypeString();
            this.JobType.SetChecked(this.Model.JobType.Length > 0);

            this.Educational.SubTitle = this.Model.GetEducationLevelString();
            this.Educational.SetChecked(this.Model.EducationLevel.Length > 0);

            this.DatePosted.SubTitle = this.Model.GetAddedToSiteString();
            // Date posted counts as active only for a positive day count. Zero or a negative value
            // shows it as off.
            this.DatePosted.SetChecked(this.Model.AddedToSite > 0);

            // The new-to-site row is on while the date-posted filter is, so it shows a fixed
            // selected text when on and an empty subtitle when off.
            this.AddedToSite.SubTitle = this.Model.AddedToSite > 0 ? Resources.GetString(Resource.String.filters_newtositeselected) : string.Empty;
            this.AddedToSite.SetChecked(this.Model.AddedToSite > 0);
        }

        /// <summary>
        /// Show Jobs Category Filter.
        /// </summary>
        /// <param name="sender">Event Sender.</param>
        /// <param name="e">Event params.</param>
        private void Category_Click(object sender, System.EventArgs e)
        {
            this.ShowCategoryPage();
        }

        /// <summary>
        /// Handles the 'Area' filter event handler.
        /// </summary>
        /// <param name="sender">Event Sender.</param>
        /// <param name="e">Event params.</param>
        private void Area_Click(object sender, System.EventArgs e)
        {
            this.ShowRegionPage();
        }

        /// <summary>
        /// Handles the 'Job Types' filter event handler.
        /// </summary>
        /// <param name="sender">Event Sender.</param>
        /// <param name="e">Event params.</param>
        private void JobType_Click(object sender, System.EventArgs e)
        {
            this.ShowJobTypePage();
        }

        /// <summary>
        /// Handles the 'Education Levels' filter event handler.
        /// </summary>
        /// <param name="sender">Event Sender.</param>
        /// <param name="e">Event params.</param>
        private void EducationLevel_Click(object sender, System.EventArgs e)
        {
            this.ShowEducationLevelPage();
        }

        /// <summary>
        /// Handles the 'New Jobs' filter event handler.
        /// </summary>
        /// <param name="sender">Event Sender.</param>
        /// <param name="e">Event params.</param>
        private void NewJobsFilter_Click(object sender, System.EventArgs e)
        {
            this.ShowAddedToSitePage();
        }

        /// <summary>
        /// Handles the state changed event handler.
        /// </summary>
        /// <param name="sender">Event Sender.</param>
        /// <param name="e">Event params.</param>
        private void Filters_StateChanged(object sender, System.EventArgs e)
        {
            // Any change in filter state triggers a full refresh rather than updating just the row
            // that changed.
            this.Refresh();
        }

        /// <summary>
        /// The job filters this page shows and edits.
        /// </summary>
        private PageFiltersJobs Model = new PageFiltersJobs();

        private SubTextControl Category;
        private SubTextControl Area;
        private SubTextControl JobType;
        private SubTextControl Educational;
        private SubTextControl DatePosted;
        private SubTextControl AddedToSite;

        /// <summary>
        /// The app's cache of sections, regions and job lists.
        /// </summary>
        private ICache MyCache;

        private ICache GetCache()
        {
            return ((PageLoader)ServiceLocator.Api).Cache;
        }

        /// <inheritdoc/>
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            this.Category = view.FindViewById<SubTextControl>(Resource.Id.jobfilters_category);
            this.Area = view.FindViewById<SubTextControl>(Resource.Id.jobfilters_area);
            this.JobType = view.FindViewById<SubTextControl>(Resource.Id.jobfilters_jobtype);
            this.Educational = view.FindViewById<SubTextControl>(Resource.Id.jobfilters_education);
            this.DatePosted = view.FindViewById<SubTextControl>(Resource.Id.jobfilters_dateposted);
            this.AddedToSite = view.FindViewById<SubTextControl>(Resource.Id.jobfilters_addedtosite);

            this.Category.Click += this.Category_Click;
            this.Area.Click += this.Area_Click;
            this.JobType.Click += this.JobType_Click;
            this.Educational.Click += this.EducationLevel_Click;
            this.AddedToSite.Click += this.NewJobsFilter_Click;

            // The page edits the filters of the jobs list on screen.
            this.Model = (this.Activity.SupportFragmentManager.FindFragmentById(Resource.Id.frame_container) as IFilterableJobsFragment)?.JobFilters ?? this.Model;
            this.Sync();
        }

        /// <summary>
        /// Shows the filters as they are now.
        /// </summary>
        private void Refresh()
        {
            this.Sync();
        }

        /// <summary>
        /// A page of choices: a tap sets the filter, tells the list on screen and goes back to the
        /// filters. This page is gone by then, so the list page's own host is used.
        /// </summary>
        private void ShowListPage(List<StringId> choices, int title, string tag, Action<StringId> choose)
        {
            var items = new List<Tuple<int, List<StringId>>> { Tuple.Create(0, choices) };
            var page = SelectListFragment.NewInstance(items, false, (list, e) =>
            {
                choose(choices[e.selectedIndex]);
                ((IFilterActivity)list.Activity).FiltersChanged();
                ((IFilterContainer)list.ParentFragment).HomeFilter(true);
            });
            ((IFilterContainer)this.ParentFragment).ShowFilterPage(page, this.GetString(title), tag, true);
        }

        private async void ShowCategoryPage()
        {
            var categories = await this.MyCache.GetJobCategoriesWithCount(this.RealHostActivity, System.Threading.CancellationToken.None);
            this.ShowListPage(categories.Select(c => new StringId(c.Category, c.CategoryId)).ToList(), Resource.String.jobfilters_category, FILTER_CATEGORY, c => this.Model.CategoryId = new[] { c.Id });
        }

        private void ShowRegionPage()
        {
            this.ShowListPage(this.MyCache.GetRegions().Select(r => new StringId(r.Name, r.Id)).ToList(), Resource.String.jobfilters_area, FILTER_REGION, c => this.Model.RegionId = new[] { c.Id });
        }

        private void ShowJobTypePage()
        {
            this.ShowListPage(this.MyCache.GetJobTypes(), Resource.String.jobfilters_jobtype, FILTER_JOBTYPE, c => this.Model.JobType = new[] { (EJobType)c.Id });
        }

        private void ShowEducationLevelPage()
        {
            this.ShowListPage(this.MyCache.GetEducation(), Resource.String.jobfilters_education, FILTER_EDUCATIONLEVEL, c => this.Model.EducationLevel = new[] { (EEducationLevel)c.Id });
        }

        private void ShowAddedToSitePage()
        {
            this.ShowListPage(this.MyCache.GetAddedToSite(), Resource.String.jobfilters_addedtosite, FILTER_ADDEDTOSITE, c => this.Model.AddedToSite = c.GetIntId());
        }
    }
}
