/*
 * Shared helpers, plus tests of start-up and the client layer. App runs the app on AndroidHost:
 * Start resets the host and the app's static state and then starts MainApp, Main launches the
 * launcher activity, and Await pumps the looper until a task finishes. Recorded and
 * AssertHiddenString read failures that end in StringLookup. The tests check which services
 * ServiceLocator holds after start, which client type each RequestFactory method returns, how
 * PageLoader restores a serialized Cache, how ListingFormatter cuts a listing, and how
 * FileUploader talks to a local HttpListener. Parallel runs are turned off because every test
 * shares the static AndroidHost, ServiceLocator and cache state.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Android.App;
using Autofac;
using Android.Runtime;
using Android.Widget;
using AndroidX.DrawerLayout.Widget;
using mp.Core.Models;
using RalmeMex;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace mp.Tests
{
    // Starts the app on the stand-in host as the start program does.
    static class App
    {
        /// <summary>
        /// The order matters: the host is reset and the static watch list and section table are
        /// emptied before MainApp starts, so one test's sections or watched listings cannot reach
        /// the next test.
        /// </summary>
        public static void Start()
        {
            // The sections table is private and static, so it is cleared through reflection.
            // Casting it to IDictionary lets Clear run without knowing its key and value types.
            AndroidHost.Reset();
            // Each test is a new process: the app's own run-long state starts empty.
            GlobalCache.WatchList = new mp.Core.ViewModels.WatchedListingsViewModel();
            ((System.Collections.IDictionary)typeof(MPApplication.Sections).GetField("sections", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null)).Clear();
            // The application object is built through its handle constructor, with a zero handle
            // and no ownership handed over.
            AndroidHost.Start(new MainApp(IntPtr.Zero, JniHandleOwnership.DoNotTransfer));
        }

        // Waits for work begun on the main thread, running the looper meanwhile.
        public static T Await<T>(Task<T> task)
        {
            // The looper is pumped at most 100 times. A task still pending after that makes
            // GetResult block on it, and a faulted task rethrows its exception, which callers
            // catch with ThrowsAny.
            for (int n = 0; n < 100 && !task.IsCompleted; n++)
                AndroidHost.Pump();
            return task.GetAwaiter().GetResult();
        }

        // MainActivity started from the launcher, as the start program does.
        public static MainActivity Main()
        {
            Start();
            // The activity is found from the assembly's launcher entry, and the cast assumes that
            // entry is MainActivity.
            return (MainActivity)AndroidHost.LaunchMainLauncher(typeof(MainApp).Assembly);
        }

        // Taps a drawer item. The drawer's own view stops at a hidden string on attach, so its menu
        // is inflated from the same layout and given the same listener that NavMainFragment sets.
        public static bool TapDrawerItem(MainActivity main, int itemId)
        {
            // The flag is set inside Act and read after Act returns.
            bool handled = false;
            AndroidHost.Act(() =>
            {
                var drawer = main.FindViewById<AndroidX.DrawerLayout.Widget.DrawerLayout>(Resource.Id.drawer_layout);
                var nav = Android.Views.LayoutInflater.From(main).Inflate(Resource.Layout.nav_main_fragment, null).FindViewById<Google.Android.Material.Navigation.NavigationView>(Resource.Id.nav_view);
                nav.SetNavigationItemSelectedListener(new mp.Fragments.OnNavigationItemSelectedListener(main, drawer));
                drawer.OpenDrawer(AndroidX.Core.View.GravityCompat.Start);
                // PerformIdentifierAction with flags 0 runs the listener as a tap would. It
                // returns false when no item has that id.
                handled = nav.Menu.PerformIdentifierAction(itemId, 0);
            });
            return handled;
        }

        // The recorded exception whose stack passed through the given frame, as it was then (the runtime
        // reuses one exception object for the StringLookup failure, so an earlier one is read from the dump).
        public static string Recorded(string frame) =>
            AndroidHost.DumpScreen().Split("\n  System.").Single(e => e.Contains(frame));

        // A job that ends at a hidden string: the exception comes from StringLookup.
        public static void AssertHiddenString(Exception e)
        {
            // Only the exception's full text is searched, so a StringLookup frame anywhere in the
            // trace or in an inner exception passes.
            Assert.Contains("StringLookup", e.ToString());
        }
    }

    public class AppStartTests
    {
        [Fact]
        public void OnCreateGivesServiceLocatorItsServicesThenStopsAtTheUserAgentString()
        {
            // Start itself does not throw. The StringLookup failure from GetUserAgent is recorded
            // by the host as its only exception, and by then all four services are already
            // registered.
            App.Start();
            Assert.IsType<PageLoader>(ServiceLocator.Api);
            Assert.IsType<RequestFactory>(ServiceLocator.Store);
            Assert.IsType<ListingFormatter>(ServiceLocator.Formatter);
            Assert.IsType<PreferenceStore>(ServiceLocator.Cache);
            // The container and ServiceLocator return the same IRemoteClient instance, so code
            // that reads either one sees a single client.
            Assert.Same(ServiceLocator.Api, MainApp.Container.Resolve<IRemoteClient>());
            var e = Assert.Single(AndroidHost.Exceptions);
            App.AssertHiddenString(e);
            Assert.Contains("GetUserAgent", e.ToString());
        }

        [Fact]
        public void MainActivityResumesWithHomeAndTheDrawerAndHomesLoadGetsToThePopularJobsRequest()
        {
            App.Start();
            var activity = (MainActivity)AndroidHost.LaunchMainLauncher(typeof(MainApp).Assembly);
            // One pump lets posted work, such as the fragments' setup, run before the screen is
            // read.
            AndroidHost.Pump();
            Assert.Same(activity, Assert.IsType<MainActivity>(AndroidHost.CurrentActivity));
            Assert.NotNull(activity.FindViewById<DrawerLayout>(Resource.Id.drawer_layout));
            Assert.NotNull(activity.FindViewById<FrameLayout>(Resource.Id.frame_container));
            Assert.Contains("frame_container", AndroidHost.DumpScreen());
            Assert.IsType<mp.Fragments.HomeFragment>(activity.SupportFragmentManager.FindFragmentById(Resource.Id.frame_container));
            // The drawer's fragment is in place; its receiver's action is a hidden string.
            Assert.IsType<mp.Fragments.NavMainFragment>(activity.SupportFragmentManager.FindFragmentById(Resource.Id.nav_drawer));
            var screen = AndroidHost.DumpScreen();
            Assert.Contains("NavMainFragment.RegisterBroadcast", screen);
            Assert.Contains("#setupView", screen);
            Assert.Contains("RecyclerView #mostPopularJobs", screen);
            // Home's load ends in a StringLookup failure, and the dump shows that the load reached
            // HandleSetupCompleteAsync and GetFeaturedJobs first.
            App.AssertHiddenString(AndroidHost.Exceptions.Last());
            Assert.Contains("HomeFragment.HandleSetupCompleteAsync", screen);
            Assert.Contains("JobsApiClient.GetFeaturedJobs", screen);
        }
    }

    public class ClientLayerTests
    {
        [Fact]
        public void RequestFactoryHandsOutEachClientWhoseRequestsStopAtTheHiddenBaseAddress()
        {
            App.Start();
            var factory = ServiceLocator.Store;
            // Each fetch method returns its own client type. The arguments used here are empty
            // strings or small numbers.
            Assert.IsType<CategoryClient>(factory.FetchItem(1));
            Assert.IsType<JobsApiClient>(factory.FetchList());
            Assert.IsType<MarketplaceClient>(factory.FetchPage("", 0));
            Assert.IsType<ApiClient2>(factory.FetchById(0));
            Assert.IsType<ReferenceDataClient>(factory.FetchDetails(1));
            Assert.IsType<ThreadsClient>(factory.FetchByName("", 0));
            Assert.IsType<MarketplaceApiClient>(factory.FetchByCode("", 0));
            Assert.IsType<PublicProfileRequest>(factory.FetchRecord(0));
            Assert.IsType<SavedSearchClient>(factory.FetchByTitle("", 0));
            // FetchFiltered keeps the token it was given as its bearer token.
            Assert.Equal("user-token", factory.FetchFiltered("user-token", 0).GetBearerToken());
            // GetSections returns a task, so Await pumps the looper until it faults at
            // StringLookup.
            var e = Assert.ThrowsAny<Exception>(() => App.Await(factory.FetchSummary(1).GetSections()));
            App.AssertHiddenString(e);
        }

        [Fact]
        public void PageLoaderRestoresTheCacheTheFormatterReads()
        {
            App.Start();
            // A hand-built Cache, once serialized, is the saved text that ExecuteAsync restores,
            // returning 1 in that case.
            var saved = new Cache(null);
            saved.m_CategoryMap.Add(12, new Category { Id = 12, SectionId = 2, Name = "Cars" });
            var loader = (PageLoader)ServiceLocator.Api;
            Assert.Equal(1, App.Await(loader.ExecuteAsync(null, saved.Serialize())));
            // The formatter reads the restored category map: id 12 gives Cars, and id -1 gives
            // back the fallback text passed in.
            Assert.Equal("Cars", ServiceLocator.Formatter.GetCategoryNames(new long[] { 12 }));
            Assert.Equal("any", ServiceLocator.Formatter.GetCategoryNames(new long[] { -1 }, "any"));
        }

        [Fact]
        public void PageLoaderLoadsFreshDataUpToTheHiddenBaseAddress()
        {
            App.Start();
            // With empty saved text PageLoader fetches fresh data. That fetch fails at
            // StringLookup and leaves IsConnected false.
            var e = Assert.ThrowsAny<Exception>(() => App.Await(ServiceLocator.Api.ExecuteAsync(null, "")));
            App.AssertHiddenString(e);
            Assert.False(ServiceLocator.Api.IsConnected());
        }

        [Fact]
        public void PreparedListingIsCutToItsLimitsAndLeavesThePhotosOut()
        {
            var listing = new ListingDefinition { Title = new string('t', 100), Description = "d", Images = new[] { new[] { new Image { Url = "a.jpg" } } } };
            // With false, PrepareListing returns a copy: the 100-character title is cut to 80 and
            // Images is left out, while the input keeps its full title.
            var prepared = new ListingFormatter(null).PrepareListing(listing, false);
            Assert.Equal(80, prepared.Title.Length);
            Assert.Null(prepared.Images);
            Assert.Equal(100, listing.Title.Length);
            // With true the photos are kept.
            Assert.NotNull(new ListingFormatter(null).PrepareListing(listing, true).Images);
        }

        [Fact]
        public void FileUploaderSendsTheBearerTokenAndReadsTheReply()
        {
            var port = 0;
            using var listener = Listen(ref port);
            // The server task answers one request. It replies 200 only when the body is exactly
            // the uploaded bytes and 400 otherwise, and it returns the Authorization header for
            // checking.
            var served = Task.Run(() =>
            {
                var ctx = listener.GetContext();
                var auth = ctx.Request.Headers["Authorization"];
                var body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
                ctx.Response.StatusCode = body == "photo" ? 200 : 400;
                using (var w = new StreamWriter(ctx.Response.OutputStream)) w.Write("{\"PKID\":7}");
                return auth;
            });
            // The token "tok" must arrive as "Bearer tok", and the reply's JSON is parsed into
            // CreateOrUpdateResult, giving PKID 7.
            var result = FileUploader.UploadBytesAsync<CreateOrUpdateResult>($"http://127.0.0.1:{port}/up", "tok", System.Text.Encoding.ASCII.GetBytes("photo"), "image/jpeg", null, null).Result;
            Assert.Equal("Bearer tok", served.Result);
            Assert.Equal(HttpStatusCode.OK, result.Item1);
            Assert.Equal(7, result.Item2.PKID);
        }

        [Fact]
        public void FileUploaderReportsTheServerStatusOrUnavailable()
        {
            var port = 0;
            using (var listener = Listen(ref port))
            {
                var served = Task.Run(() => { var ctx = listener.GetContext(); ctx.Response.StatusCode = 404; ctx.Response.Close(); });
                // A 404 from the server is passed through as the result status.
                var result = FileUploader.UploadBytesAsync<CreateOrUpdateResult>($"http://127.0.0.1:{port}/up", "tok", new byte[1], "image/jpeg", null, null).Result;
                served.Wait();
                Assert.Equal(HttpStatusCode.NotFound, result.Item1);
            }
            // Once the listener is disposed nothing answers on the port, and the failed upload
            // comes back as ServiceUnavailable instead of throwing.
            var none = FileUploader.UploadBytesAsync<CreateOrUpdateResult>($"http://127.0.0.1:{port}/up", "tok", new byte[1], "image/jpeg", null, null).Result;
            Assert.Equal(HttpStatusCode.ServiceUnavailable, none.Item1);
        }

        /// <summary>
        /// A TcpListener on port 0 is given a free loopback port and is then stopped, so
        /// HttpListener can take that same port on 127.0.0.1.
        /// </summary>
        static HttpListener Listen(ref int port)
        {
            var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            return listener;
        }
    }
}
