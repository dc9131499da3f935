using System.Linq;
using Android.App;
using Android.Widget;
using AndroidX.Core.View;
using AndroidX.DrawerLayout.Widget;
using mp.Activities;
using mp.Core.Models;
using mp.Fragments;
using RalmeMex;
using Xunit;

namespace mp.Tests
{
    public class CategoriesScreenTests
    {
        [Fact]
        public void TheCategoriesDrawerItemOpensTheChooserWhichStopsAtItsHiddenRememberedTab()
        {
            var main = App.Main();
            Assert.True(App.TapDrawerItem(main, Resource.Id.nav_categories));
            Assert.IsType<CategoriesFragment>(main.SupportFragmentManager.FindFragmentById(Resource.Id.frame_container));
            Assert.False(main.FindViewById<DrawerLayout>(Resource.Id.drawer_layout).IsDrawerOpen(GravityCompat.Start));
            var e = AndroidHost.Exceptions.Last(x => x.ToString().Contains("CategoriesFragment.OnViewCreated"));
            App.AssertHiddenString(e);
            Assert.Contains("LocalCache.GetDefaultCategoriesTab", e.ToString());

            // Another screen in its place takes its view out too.
            App.TapDrawerItem(main, Resource.Id.nav_current_activity);
            Assert.IsType<MyAccountFragment>(main.SupportFragmentManager.FindFragmentById(Resource.Id.frame_container));
            Assert.Null(main.FindViewById(Resource.Id.categories_tablayout));
        }

        [Fact]
        public void BrowseListsTheCachedSectionsEachOpeningToItsCategories()
        {
            App.Start();
            var saved = new Cache(null);
            saved.m_SectionMap.Add(2, new Section { Id = 2, Name = "Vehicles" });
            saved.m_SectionList.Add(2);
            saved.m_CategoryMap.Add(12, new Category { Id = 12, SectionId = 2, Name = "Cars" });
            saved.m_CategoryList.Add(12);
            saved.m_SectionToCategoriesMap.Add(2, new System.Collections.Generic.List<long> { 12 });
            Assert.Equal(1, App.Await(((PageLoader)ServiceLocator.Api).ExecuteAsync(null, saved.Serialize())));

            var host = AndroidHost.Launch<NetProbeActivity>();
            AndroidHost.Act(() => host.SupportFragmentManager.BeginTransaction().Add(Resource.Id.frame_container, CategoriesBrowseFragment.NewInstance()).Commit());
            var list = host.FindViewById<ExpandableListView>(Resource.Id.sectionList);
            var sections = list.ExpandableListAdapter;
            Assert.Equal(1, sections.GroupCount);
            Assert.Equal("Vehicles", (string)sections.GetGroup(0));
            Assert.Equal(1, sections.GetChildrenCount(0));
            Assert.Equal("Cars", (string)sections.GetChild(0, 0));
            var e = AndroidHost.Exceptions.Last();
            App.AssertHiddenString(e);
            Assert.Contains("SectionListAdapter.GetView", e.ToString());
        }
    }
}
