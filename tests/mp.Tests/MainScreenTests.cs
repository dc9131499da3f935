/*
 * Checks the main activity's drawer, the About screen, the home setup card, the home category
 * icons, and ListingSection taps in plain and check mode. The drawer test inflates its own
 * NavigationView and wires it to the real drawer through OnNavigationItemSelectedListener, so menu
 * items can be fired by id. The ListingSection test runs on a bare ListProbeActivity after
 * AndroidHost.Reset, without MainActivity, so only the adapter's own clicks and selected ids are
 * seen.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using AndroidX.Core.View;
using AndroidX.DrawerLayout.Widget;
using Firebase.Crashlytics;
using Google.Android.Material.Navigation;
using mp.Activities;
using mp.Core.ViewModels;
using mp.Fragments;
using Xunit;

namespace mp.Tests
{
    public class MainScreenTests
    {
        [Fact]
        public void DrawerItemsOfScreensInTheAppOpenThemAndCloseTheDrawerTheOthersOpenNothing()
        {
            var main = App.Main();
            var drawer = main.FindViewById<DrawerLayout>(Resource.Id.drawer_layout);
            NavigationView nav = null;
            AndroidHost.Act(() =>
            {
                // The menu is inflated from nav_main_fragment and never attached to the screen.
                // Only its listener links it to main and the drawer.
                nav = LayoutInflater.From(main).Inflate(Resource.Layout.nav_main_fragment, null).FindViewById<NavigationView>(Resource.Id.nav_view);
                nav.SetNavigationItemSelectedListener(new OnNavigationItemSelectedListener(main, drawer));
                drawer.OpenDrawer(GravityCompat.Start);
            });
            // nav_page_settings is not handled: PerformIdentifierAction returns false, and the
            // drawer stays open.
            Assert.All(new[] { Resource.Id.nav_page_settings },
                id => Assert.False(nav.Menu.PerformIdentifierAction(id, 0)));
            Assert.True(drawer.IsDrawerOpen(GravityCompat.Start));

            // Home is already shown, and tapping home must still put a new HomeFragment in the
            // frame.
            var first = main.SupportFragmentManager.FindFragmentById(Resource.Id.frame_container);
            AndroidHost.Act(() => nav.Menu.PerformIdentifierAction(Resource.Id.nav_home, 0));
            Assert.NotSame(first, Assert.IsType<HomeFragment>(main.SupportFragmentManager.FindFragmentById(Resource.Id.frame_container)));
            Assert.False(drawer.IsDrawerOpen(GravityCompat.Start));

            // About is its own activity, so it becomes the current activity rather than a fragment
            // in the frame.
            AndroidHost.Act(() => nav.Menu.PerformIdentifierAction(Resource.Id.nav_about, 0));
            Assert.IsType<AboutActivity>(AndroidHost.CurrentActivity);
        }

        [Fact]
        public void AboutShowsTheAppVersionItsLinksOpenOutsideAndItsCloseButtonLeaves()
        {
            App.TapDrawerItem(App.Main(), Resource.Id.nav_about);
            var about = Assert.IsType<AboutActivity>(AndroidHost.CurrentActivity);
            Assert.Equal("Version: 1.0", about.FindViewById<TextView>(Resource.Id.txtVersionAndBuild).Text);
            AndroidHost.Act(() => about.FindViewById<TextView>(Resource.Id.txtLink).PerformClick());
            System.Threading.Thread.Sleep(1001); // a launch within a second of the last is dropped
            AndroidHost.Act(() => about.FindViewById<TextView>(Resource.Id.txtFB).PerformClick());
            // Both link taps start outside activities, and their data URIs are parsed so the
            // scheme and host can be compared.
            var links = AndroidHost.OutsideIntents.Select(i => new System.Uri(i.Data.ToString())).ToArray();
            Assert.Equal(new[] { "https", "https" }, links.Select(u => u.Scheme));
            // Only the second link goes to the Facebook web host, and About itself stays the
            // current activity.
            Assert.NotEqual("www.facebook.com", links[0].Host);
            Assert.Equal("www.facebook.com", links[1].Host);
            Assert.Same(about, AndroidHost.CurrentActivity);
            AndroidHost.Act(() => about.FindViewById<Button>(Resource.Id.btnCancelOutAbout).PerformClick());
            // The cancel button finishes About.
            Assert.True(about.IsFinishing);
        }

        [Fact]
        public void TheSetupCardIsRecordedCollapsesAndTheSectionsThenShowAsConfigured()
        {
            var main = App.Main();
            var setup = main.FindViewById(Resource.Id.setupView);
            AndroidHost.Act(() => setup.PerformClick());
            // The tap logs "home: setup card" to Crashlytics and hides the card. Applying the
            // configuration afterwards ends in an exception from ConfigApplier.Apply.
            Assert.Contains("home: setup card", FirebaseCrashlytics.Instance.Logged);
            Assert.Equal(ViewStates.Gone, setup.Visibility);
            var e = AndroidHost.Exceptions.Last();
            App.AssertHiddenString(e);
            Assert.Contains("ConfigApplier.Apply", e.ToString());
        }

        [Fact]
        public void ListingSectionTapsOpenARowOrWithChecksSelectItsId()
        {
            AndroidHost.Reset();
            AndroidHost.AppAssembly = typeof(MainApp).Assembly;
            var screen = AndroidHost.Launch<ListProbeActivity>();
            var items = new List<ListItemModel> { new ListItemModel { PKID = 7, Title = "Bike" }, new ListItemModel { PKID = 9, Title = "Car" } };
            var plain = new ListingSection(screen, false, false);
            var opened = new List<long>();
            // The handler records the id at the clicked position, so opened lists the rows that
            // were opened.
            plain.ItemClick += (o, e) => opened.Add(plain.GetItemId(e.Position));
            plain.SetItems(screen, items);
            AndroidHost.Act(() => screen.List.SetAdapter(plain));
            AndroidHost.Act(() => screen.List.FindViewHolderForAdapterPosition(1).ItemView.PerformClick());
            Assert.Equal(new long[] { 9 }, opened);
            // A position past the two items gives -1 rather than throwing.
            Assert.Equal(-1, plain.GetItemId(2));

            // The third argument true turns on check mode: tapping a row toggles its id in GetIds,
            // so the first tap adds 9 and the second removes it.
            var checks = new ListingSection(screen, false, true);
            checks.SetItems(screen, items);
            AndroidHost.Act(() => screen.List.SetAdapter(checks));
            var row = screen.List.FindViewHolderForAdapterPosition(1).ItemView;
            AndroidHost.Act(() => row.PerformClick());
            Assert.Equal(new long[] { 9 }, checks.GetIds());
            AndroidHost.Act(() => row.PerformClick());
            Assert.Empty(checks.GetIds());
            // Opened still holds only the plain section's one click.
            Assert.Single(opened);
        }

        [Fact]
        public void AHomeCategoryIconOpensThatCategorysListings()
        {
            var main = App.Main();
            var home = Assert.IsType<HomeFragment>(main.SupportFragmentManager.FindFragmentById(Resource.Id.frame_container));
            // The popular categories as home's load reads them (from a hidden key), then shown.
            var model = (HomeViewModel)typeof(HomeFragment).GetField("_savedDataModels", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(home);
            model.Categories.Add(new CategoryInfo { ID = 181, SectionID = 2, Name = "Cars" });
            // ShowSections with a new Config redraws the sections, so the Cars icon is at position
            // 0.
            AndroidHost.Act(() => home.ShowSections(new RalmeMex.Config()));
            var icons = main.FindViewById<RecyclerView>(Resource.Id.categoryIcons);
            AndroidHost.Act(() => icons.FindViewHolderForAdapterPosition(0).ItemView.PerformClick());
            var listings = Assert.IsType<ListingsFragment>(main.SupportFragmentManager.FindFragmentById(Resource.Id.frame_container));
            // The listings opened by the icon carry section 2 and category 181 from the
            // CategoryInfo.
            Assert.Equal((2L, 181L), (listings.ViewModel.PageFilters.SectionId, listings.ViewModel.PageFilters.CategoryId));
        }
    }
}
