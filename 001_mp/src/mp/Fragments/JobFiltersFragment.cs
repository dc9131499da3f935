namespace mp.Fragments
{
    using System;

    using Android.Content;
    using Android.OS;
    using Android.Runtime;
    using Android.Util;
    using Android.Views;
    using Android.Widget;

    using mp.Activities;
    using RalmeMex;
    using RalmeMex.Filters;
    using RalmeMex.UserCredentials;

    using StringManipulationEx;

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
            this.Category.SubTitle = MyJobFilter.GetLabelCategories(this.Model);
            this.Category.SetChecked(MyJobFilter.GetCategories(this.Model).Length > 0);

            this.Area.SubTitle = MyJobFilter.GetLabelAreas(this.Model);
            this.Area.SetChecked(MyJobFilter.GetAreas(this.Model).Length > 0);

            this.JobType.SubTitle = MyJobFilter.GetLabelJobTypes(this.Model);
            this.JobType.SetChecked(MyJobFilter.GetJobTypes(this.Model).Length > 0);

            this.Educational.SubTitle = MyJobFilter.GetLabelEducationLevels(this.Model);
            this.Educational.SetChecked(MyJobFilter.GetEducationLevels(this.Model).Length > 0);

            this.DatePosted.SubTitle = MyJobFilter.GetLabelDatePosted(this.Model);
            // Date posted counts as active only for a positive day count. Zero or a negative value
            // shows it as off.
            this.DatePosted.SetChecked(MyJobFilter.GetDatePostedDays(this.Model) > 0);

            // The new-to-site row has a boolean filter, so it shows a fixed selected text when on
            // and an empty subtitle when off.
            this.AddedToSite.SubTitle = MyJobFilter.GetNewToSite(this.Model) ? Resources.GetString(Resource.String.filters_newtositeselected) : string.Empty;
            this.AddedToSite.SetChecked(MyJobFilter.GetNewToSite(this.Model));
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
    }
}
