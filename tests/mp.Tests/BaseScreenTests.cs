/*
 * Tests what BaseFragment and BaseActivity give their screens: clients from the app container, a
 * lifetime scope per screen, token notifications, saved edit mode, the options menu flag, the
 * waiting dialog, permission requests and drawer locking. ProbeFragment exposes the protected
 * clients and counts the two token callbacks. MenuProbeFragment differs from it only by its
 * attribute, and NetProbeActivity sets up the net fragment and locks its screen. Put commits a
 * fragment into the main screen's frame_container inside AndroidHost.Act, and the tests read the
 * fragment's state as soon as Put returns.
 */
using System.Threading.Tasks;
using Android;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Core.View;
using AndroidX.DrawerLayout.Widget;
using Autofac;
using mp.Activities;
using mp.Fragments;
using Xunit;

namespace mp.Tests
{
    // A screen that counts the base's notifications and shows what it was given.
    public class ProbeFragment : BaseFragment
    {
        /// <summary>
        /// These count OnTokenAcquired and OnTokenAlreadyAcquired calls, so a test can see which of
        /// the two the base chose.
        /// </summary>
        public int Acquired, AlreadyAcquired;
        public ILifetimeScope Scope => FragmentScope;
        public IApiClient Client => ClientFact;
        public IRemoteClient Cache => CacheFact;
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => new FrameLayout(Activity);
        public override void OnTokenAcquired() => Acquired++;
        public override void OnTokenAlreadyAcquired() => AlreadyAcquired++;
    }

    [FragmentOptions(HasDefaultMenu = true)]
    public class MenuProbeFragment : ProbeFragment
    {
    }

    // Like ActivateAccountActivity: a network screen that keeps the drawers closed.
    [ActivityFlags(HidesDrawer = true)]
    public class NetProbeActivity : BaseActivity, INetActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_main);
        }

        /// <summary>
        /// InitializeNetFragment runs before LockInterfaceAsync, which the test expects to show the
        /// Loading spinner.
        /// </summary>
        public Task Lock()
        {
            InitializeNetFragment();
            return LockInterfaceAsync();
        }
    }

    public class BaseScreenTests
    {
        /// <summary>
        /// replace chooses between Replace and Add in frame_container, and back puts the change on
        /// the back stack so PressBack can undo it.
        /// </summary>
        static void Put(MainActivity activity, BaseFragment fragment, bool replace = true, bool back = false) => AndroidHost.Act(() =>
        {
            var t = activity.SupportFragmentManager.BeginTransaction();
            t = replace ? t.Replace(Resource.Id.frame_container, fragment) : t.Add(Resource.Id.frame_container, fragment);
            if (back)
                t.AddToBackStack(null);
            t.Commit();
        });

        [Fact]
        public void ScreenInFrameContainerGetsTheContainersClientsAndTheTokenOnce()
        {
            var activity = App.Main();
            // The count is taken after start, so only exceptions raised by these screens are
            // compared at the end.
            int started = AndroidHost.Exceptions.Count;
            var first = new ProbeFragment();
            Put(activity, first);
            Assert.IsType<RequestFactory>(first.Client);
            Assert.Same(MainApp.Container.Resolve<IRemoteClient>(), first.Cache);
            Assert.NotNull(first.Scope.Resolve<IApiClient>());
            // A new screen gets OnTokenAcquired once and no already-acquired call.
            Assert.Equal((1, 0), (first.Acquired, first.AlreadyAcquired));
            Assert.Contains("ProbeFragment", AndroidHost.DumpScreen());

            var second = new ProbeFragment();
            Put(activity, second, back: true);
            AndroidHost.PressBack();
            // Popping back to the first screen calls OnTokenAlreadyAcquired on it instead of
            // acquiring again. The popped screen's scope is disposed, so resolving from it throws
            // ObjectDisposedException.
            Assert.Equal((1, 1), (first.Acquired, first.AlreadyAcquired));
            Assert.Equal(1, second.Acquired);
            Assert.Throws<System.ObjectDisposedException>(() => second.Scope.Resolve<IApiClient>());
            Assert.Equal(started, AndroidHost.Exceptions.Count);
        }

        [Fact]
        public void RecreatedScreenKeepsItsEditModeAndTheTokenFlag()
        {
            var activity = App.Main();
            var old = new ProbeFragment();
            Put(activity, old);
            old.EnableEditMode(true, 3);
            var saved = new Bundle();
            // The saved bundle is given as Arguments to a new fragment. That fragment then gets
            // the already-acquired call instead of acquiring, and comes back in edit mode with 3
            // selected.
            old.OnSaveInstanceState(saved);

            var recreated = new ProbeFragment { Arguments = saved };
            Put(activity, recreated);
            Assert.Equal((0, 1), (recreated.Acquired, recreated.AlreadyAcquired));
            Assert.True(recreated.IsEditMode);
            Assert.Equal(3, recreated.GetEditSelectedCount());
        }

        [Fact]
        public void OnlyScreensMarkedWithADefaultMenuHaveAnOptionsMenu()
        {
            var activity = App.Main();
            var plain = new ProbeFragment();
            var menu = new MenuProbeFragment();
            Put(activity, plain);
            Put(activity, menu);
            // HasOptionsMenu follows the FragmentOptions attribute; the two fragments differ in
            // nothing else.
            Assert.False(plain.HasOptionsMenu);
            Assert.True(menu.HasOptionsMenu);
        }

        [Fact]
        public void ASecondCopyOfAScreenInTheContainerDetachesTheOlderOne()
        {
            var activity = App.Main();
            var older = new ProbeFragment();
            var newer = new ProbeFragment();
            Put(activity, older);
            // Adding a second ProbeFragment without replacing detaches the older one, whose view
            // is then null, and the newer one acquires the token once.
            Put(activity, newer, replace: false);
            Assert.True(older.IsDetached);
            Assert.Null(older.View);
            Assert.False(newer.IsDetached);
            Assert.Equal(1, newer.Acquired);
        }

        [Fact]
        public void ShowSpinnerShowsAndHidesTheWaitingDialog()
        {
            var activity = App.Main();
            // The spinner is a dialog whose text includes "Loading"; passing false removes it.
            AndroidHost.Act(() => activity.ShowSpinner(true));
            Assert.NotNull(AndroidHost.CurrentDialog);
            Assert.Contains("\"Loading\"", AndroidHost.DumpScreen());
            AndroidHost.Act(() => activity.ShowSpinner(false));
            Assert.Null(AndroidHost.CurrentDialog);
        }

        [Fact]
        public void PermissionIsPendingUntilTheUserHasReadWhyThenTheHandlerHearsGranted()
        {
            var activity = App.Main();
            PermissionRequestEventArgs answer = null;
            var result = PermissionResult.Granted;
            // Before anything else a dialog shows the reason text. The call returns Pending, and
            // the handler has not been called yet.
            AndroidHost.Act(() => result = activity.VerifyPermission(Manifest.Permission.ReadExternalStorage, 7, "Files", "To attach your CV", (o, e) => answer = e));
            Assert.Equal(PermissionResult.Pending, result);
            Assert.Null(answer);
            Assert.Contains("To attach your CV", AndroidHost.DumpScreen());

            // After Button1 on that dialog is clicked, the handler receives Granted with the same
            // request id and permission.
            AndroidHost.Act(() => AndroidHost.CurrentDialog.FindViewById(Android.Resource.Id.Button1).PerformClick());
            Assert.Equal(PermissionResult.Granted, answer.Result);
            Assert.Equal(7, answer.RequestId);
            Assert.Equal(Manifest.Permission.ReadExternalStorage, answer.Permission);
        }

        [Fact]
        public void HidesDrawerKeepsTheDrawersClosedAndLockInterfaceShowsTheSpinner()
        {
            var main = App.Main();
            // The main screen's start drawer is unlocked, while HidesDrawer on NetProbeActivity
            // locks that drawer closed.
            Assert.Equal(DrawerLayout.LockModeUnlocked, main.FindViewById<DrawerLayout>(Resource.Id.drawer_layout).GetDrawerLockMode(GravityCompat.Start));

            var net = AndroidHost.Launch<NetProbeActivity>();
            Assert.Equal(DrawerLayout.LockModeLockedClosed, net.FindViewById<DrawerLayout>(Resource.Id.drawer_layout).GetDrawerLockMode(GravityCompat.Start));
            Task locked = null;
            AndroidHost.Act(() => locked = net.Lock());
            // The lock task is already complete when Act returns.
            Assert.True(locked.IsCompleted);
            Assert.Contains("\"Loading\"", AndroidHost.DumpScreen());
        }
    }
}
