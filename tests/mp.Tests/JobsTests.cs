/*
 * Drives the jobs part of the app through its screens under AndroidHost: the jobs drawer item, a
 * sort choice, a popular job row on home, and the apply form inside a job's details. OpenJobs and
 * OpenApplyForm bring each test to its screen. Fill enters the form's fields and presses Apply
 * inside one AndroidHost.Act call. Most tests check how far a load got from the method names in
 * AndroidHost.DumpScreen and from AndroidHost.Exceptions. They take that list's count before an
 * action, so each check covers only the entries the action added.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using mp.Core.ViewModels;
using mp.Fragments;
using RalmeMex;
using Xunit;

namespace mp.Tests
{
    public class JobsTests
    {
        static JobsFragment OpenJobs(MainActivity main)
        {
            // TapDrawerItem must report the item as handled before the frame is read. The
            // frame_container slot must then hold a JobsFragment, or IsType fails and the test
            // stops here.
            Assert.True(App.TapDrawerItem(main, Resource.Id.nav_jobs));
            return Assert.IsType<JobsFragment>(main.SupportFragmentManager.FindFragmentById(Resource.Id.frame_container));
        }

        // The details' Apply button puts the form into their frame; here the details stop at the
        // banners' configuration (a hidden string) before their buttons exist, so the form is put
        // there as that button does.
        static ApplyJobFragment OpenApplyForm()
        {
            App.Start();
            // Job id 42 goes both into the details intent and into the form below, so the form and
            // the details refer to the same job.
            var details = AndroidHost.Launch<JobDetailsActivity>(JobDetailsActivity.NewIntent(Application.Context, 42));
            var form = ApplyJobFragment.NewInstance(42);
            // AddToBackStack(null) keeps the details' own fragment under the form, so a back press
            // pops the form and shows the details again.
            AndroidHost.Act(() => details.SupportFragmentManager.BeginTransaction().Replace(Resource.Id.frame_container, form).AddToBackStack(null).Commit());
            return form;
        }

        /// <summary>
        /// Both fields are set and the button is pressed in one Act call, so the click reads the
        /// new text.
        /// </summary>
        static void Fill(View form, string name, string email) => AndroidHost.Act(() =>
        {
            form.FindViewById<EditText>(Resource.Id.name).Text = name;
            form.FindViewById<EditText>(Resource.Id.email).Text = email;
            form.FindViewById<Button>(Resource.Id.btn_apply).PerformClick();
        });

        [Fact]
        public void TheJobsDrawerItemOpensTheJobsScreenWhoseLoadGetsToSearchJobs()
        {
            var main = App.Main();
            OpenJobs(main);
            var screen = AndroidHost.DumpScreen();
            Assert.Contains("[fragment mp.Fragments.JobsFragment]", screen);
            Assert.Contains("JobsFragment.FetchListings", screen);
            Assert.Contains("JobsApiClient.SearchJobs", screen);
            // The last exception raised by the load is handed to App.AssertHiddenString. The count
            // label still reads "0 jobs" afterwards, so the failed search leaves the list empty.
            App.AssertHiddenString(AndroidHost.Exceptions.Last());
            Assert.Equal("0 jobs", main.FindViewById<TextView>(Resource.Id.jobs_count).Text);
        }

        [Fact]
        public void ASortChoiceReachesTheJobsListAndSearchesAgainFromTheFirstPage()
        {
            var main = App.Main();
            var jobs = OpenJobs(main);
            // Counting first lets the check below demand exactly one new exception, the one from
            // the search that the sort change starts.
            int before = AndroidHost.Exceptions.Count;
            // The SortMode value is cast to long because SortChanged takes the choice as a long
            // id.
            AndroidHost.Act(() => main.SortChanged((long)mp.Core.Models.PageParams.SortMode.ByDate));
            Assert.Equal(mp.Core.Models.PageParams.SortMode.ByDate, jobs.Model.pp.SortBy);
            // First back at 0 means the new search starts from the first page rather than from the
            // last offset.
            Assert.Equal(0, jobs.Model.pp.First);
            Assert.Equal(before + 1, AndroidHost.Exceptions.Count);
            Assert.Contains("JobsFragment.SortChanged", AndroidHost.DumpScreen());
        }

        [Fact]
        public void APopularJobTapOnHomeOpensItsDetailsWhichStopAtTheBannersConfiguration()
        {
            var main = App.Main();
            var list = main.FindViewById<RecyclerView>(Resource.Id.mostPopularJobs);
            var adapter = (JobListAdapter)list.GetAdapter();
            AndroidHost.Act(() =>
            {
                // One row with job id 42. Its empty strings and null field leave the phone
                // container Gone, while the locality shows, as the asserts below check.
                adapter.SetItems(main, new List<JobItemModel> { new JobItemModel(42, "Cook", "", null, "Inn", "Valletta", "") });
                adapter.NotifyDataSetChanged();
            });
            var row = (RVJobsAdapterViewHolder)list.FindViewHolderForAdapterPosition(0);
            Assert.Equal("Cook", row.Title.Text);
            Assert.Equal(ViewStates.Gone, row.TelContainer.Visibility);
            Assert.Equal(ViewStates.Visible, row.LocalityContainer.Visibility);
            // The row click must open JobDetailsActivity for the same id 42, which is checked
            // through the fragment's Model.ItemID.
            AndroidHost.Act(() => row.ItemView.PerformClick());

            var details = Assert.IsType<JobDetailsActivity>(AndroidHost.CurrentActivity);
            var fragment = Assert.IsType<JobDetailsFragment>(details.SupportFragmentManager.FindFragmentById(Resource.Id.frame_container));
            Assert.Equal(42, fragment.Model.ItemID);
            var screen = AndroidHost.DumpScreen();
            Assert.Contains("JobDetailsFragment.OnCreateView", screen);
            Assert.Contains("LocalCache.GetConfig", screen);
        }

        [Fact]
        public void ApplyingWithValidFieldsSendsTheApplicationUpToItsAccessToken()
        {
            var form = OpenApplyForm().View;
            int before = AndroidHost.Exceptions.Count;
            Fill(form, "Ann", "ann@example.com");
            // With a name and a well-formed email the info text stays Gone: validation passed and
            // the post was tried, which adds exactly one exception.
            Assert.Equal(ViewStates.Gone, form.FindViewById<TextView>(Resource.Id.tv_info).Visibility);
            Assert.Equal(before + 1, AndroidHost.Exceptions.Count);
            App.AssertHiddenString(AndroidHost.Exceptions.Last());
            var screen = AndroidHost.DumpScreen();
            Assert.Contains("ApplyJobFragment.PostApplication", screen);
            Assert.Contains("AuthorizationProvider.Get", screen);
            // However the post ends, the form can be sent again.
            Assert.True(form.FindViewById<Button>(Resource.Id.btn_apply).Enabled);
        }

        [Fact]
        public void TheCVButtonAsksForThePermissionOnceAndAPickedFileBecomesTheCVToUpload()
        {
            var form = OpenApplyForm().View;
            // The CV is written under the app's external files folder, so the picked result points
            // at a real file with that name.
            var cv = System.IO.Path.Combine(Application.Context.GetExternalFilesDir(null).AbsolutePath, "Ann CV.pdf");
            System.IO.File.WriteAllText(cv, "cv");
            AndroidHost.Act(() => form.FindViewById<ImageButton>(Resource.Id.open_files).PerformClick());
            // NextPick is set after the CV button opens its dialog, and Button1 is that dialog's
            // positive button, so the pick happens once permission is granted there.
            Xamarin.Essentials.FilePicker.NextPick = new Xamarin.Essentials.FileResult(cv);
            AndroidHost.Act(() => AndroidHost.CurrentDialog.FindViewById(Android.Resource.Id.Button1).PerformClick());
            var options = form.FindViewById<Spinner>(Resource.Id.cv_options);
            // The spinner switches to the NewUpload option and shows the picked file's name as its
            // selected item.
            Assert.Equal((long)ECVOption.NewUpload, options.SelectedItemId);
            Assert.Equal("Ann CV.pdf", (string)options.SelectedItem);

            // Asked again, the permission is held: no question comes over the details' loading dialog.
            var loading = AndroidHost.CurrentDialog;
            AndroidHost.Act(() => form.FindViewById<ImageButton>(Resource.Id.open_files).PerformClick());
            // Assert.Same proves the second press opened no new dialog.
            Assert.Same(loading, AndroidHost.CurrentDialog);
        }
    }
}
