/*
 * Checks three helpers against a host activity's lifecycle. Image loading needs a live activity
 * and a connected network, and request settings come back already cancelled for a finished or null
 * host. The signed-in user's token lookup must pass through LocalCache.GetUsername.
 */
using System;
using Android.App;
using Android.Content;
using Android.Net;
using Xunit;

namespace mp.Tests
{
    public class HelperClassTests
    {
        /// <summary>
        /// Flips the connected flag on the host's active network info, which the image check below
        /// responds to.
        /// </summary>
        static void SetNetwork(Context context, bool connected) =>
            ((ConnectivityManager)context.GetSystemService(Context.ConnectivityService)).ActiveNetworkInfo.IsConnected = connected;

        [Fact]
        public void ImagesLoadOnlyIntoALiveActivityWhileTheNetworkIsUp()
        {
            var activity = App.Main();
            Assert.True(ConnectivityChecker.CheckImageLoadOkay(activity));
            SetNetwork(activity, false);
            Assert.False(ConnectivityChecker.CheckImageLoadOkay(activity));
            SetNetwork(activity, true);
            // The network is back on before Finish, so the next false comes from the finished
            // activity alone.
            AndroidHost.Act(() => activity.Finish());
            Assert.False(ConnectivityChecker.CheckImageLoadOkay(activity));
            Assert.False(ConnectivityChecker.CheckImageLoadOkay(null));
        }

        [Fact]
        public void RequestsForAClosedHostAreCancelledFromTheStart()
        {
            var activity = App.Main();
            Assert.False(ClientSettings.Get(activity).IsCancellationRequested);
            AndroidHost.Act(() => activity.Finish());
            Assert.True(ClientSettings.Get(activity).IsCancellationRequested);
            Assert.True(ClientSettings.Get(null).IsCancellationRequested);
        }

        [Fact]
        public void TheSignedInUsersTokenIsLookedUpUnderTheHiddenUsernameKey()
        {
            var activity = App.Main();
            // The lookup throws in this host, and the test reads only its stack trace to confirm
            // the call path.
            var e = Assert.ThrowsAny<Exception>(() => AuthorizationProvider.Get(activity));
            App.AssertHiddenString(e);
            Assert.Contains("LocalCache.GetUsername", e.ToString());
            Assert.Contains("AuthorizationProvider.Get", e.ToString());
        }
    }
}
