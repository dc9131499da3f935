/*
 * Posts push notifications and keeps this device's Firebase push token registered with the server.
 * ShowNotificationMessage sets up the tap intent, optionally downloads an image, and hands
 * everything to Show, which builds and posts the notification; on API 26 and later,
 * CreateNotificationChannels must already have created the channel it names.
 * SetPushTokenForCurrentUser refreshes the signed-in account and passes its auth token to the
 * private SetPushTokenForUser. The one-argument overload first finds a token in LocalCache or from
 * Firebase through OnFirebaseTokenAcquiredCallback. DeletePushToken unregisters the cached token,
 * and the static helpers check app state, clear notifications and parse push timestamps.
 */
namespace mp.Libs
{
    using System;
    using System.Net;
    using System.Threading;
    using System.Threading.Tasks;
    using Android.App;
    using Android.Content;
    using Android.Graphics;
    using Android.Media;
    using Android.Util;
    using Android.Widget;
    using Android.Views;
    using AndroidX.Core.App;
    using Android.Runtime;
    using Autofac;
    using RalmeMex;
    using Java.Util;
    using Android.OS;
    using Android.Gms.Tasks;
    using Firebase.Messaging;

    /// <summary>
    /// Turns the Play services completion callback into a .NET Task. OnComplete stores the result
    /// only on success and then always signals Done. After a failure, Token stays empty and the
    /// waiter still wakes.
    /// </summary>
    public class OnFirebaseTokenAcquiredCallback : Java.Lang.Object, IOnCompleteListener
    {
        public string Token;
        /// <summary>
        /// If OnComplete runs before anyone waits, the event stays set and the later WaitOne
        /// returns at once. Because the event resets after releasing a waiter, one completion
        /// releases one GetTokenAsync call.
        /// </summary>
        public AutoResetEvent Done;

        public OnFirebaseTokenAcquiredCallback()
        {
            Token = "";
            Done = new AutoResetEvent(false);
        }

        public void OnComplete(Android.Gms.Tasks.Task task)
        {
            if (task.IsSuccessful)
            {
                Token = (string)task.Result;
            }
            Done.Set();
        }

        public Task<string> GetTokenAsync()
        {
            // Task.Run puts the blocking WaitOne on a thread-pool thread, so the awaiting caller's
            // thread is not held.
            return System.Threading.Tasks.Task.Run(() => {
                Done.WaitOne();
                return Token;
            });
        }
    }

    public partial class NotificationUtils
    {
        private Context mContext;

        /// <summary>
        /// CreateNotificationChannels creates one channel for each entry. The empty description
        /// means the New Messages channel gets no description set.
        /// </summary>
        public static ChannelDefinition[] ChannelDefinitions = new ChannelDefinition[]
        {
                new ChannelDefinition(NotificationChannels.NewMessage, "New Messages", "", NotificationImportance.High),
        };

        public NotificationUtils(Context mContext)
        {
            this.mContext = mContext;
        }

        public void ShowNotificationMessage(string title, string message, string timeStamp, string channelId, Intent intent)
        {
            // Same as the full overload with no image, so the text-only style is always used.
            ShowNotificationMessage(title, message, timeStamp, channelId, intent, null);
        }

        public void ShowNotificationMessage(string title, string message, string timeStamp, string channelId, Intent intent, string imageUrl)
        {
            // Check for empty push message
            if (string.IsNullOrEmpty(message))
                return;
            // The LargeIcon drawable is passed to Show as the small icon.
            int id = Resource.Drawable.LargeIcon;

            // A tap brings an existing instance of the target activity to the top and clears the
            // activities above it, delivering the intent to it instead of stacking a new copy.
            intent.SetFlags(ActivityFlags.SingleTop
                                                    | ActivityFlags.ClearTop);

            // Request code 0 with CancelCurrent cancels any earlier matching pending intent before
            // making this one, so only the newest carries live extras.
            PendingIntent contentIntent = PendingIntent.GetActivity(mContext, 0,
                    intent, PendingIntentFlags.CancelCurrent);

            NotificationCompat.Builder mBuilder = new NotificationCompat.Builder(mContext, channelId);
            if (!string.IsNullOrEmpty(imageUrl))
            {
                // A non-empty imageUrl that is 4 characters or shorter, or that fails the web URL
                // pattern, is shown as a text-only notification.
                if (imageUrl != null && imageUrl.Length > 4 && Patterns.WebUrl.Matcher(imageUrl).Matches())
                {
                    // The download runs synchronously on the calling thread. A null result, from a
                    // failure or an undecodable image, falls back to the text style.
                    Bitmap bitmap = GetBitmapFromURL(imageUrl);

                    if (bitmap != null)
                    {
                        Show(bitmap, mBuilder, id, title, message, timeStamp, contentIntent);
                    }
                    else
                    {
                        Show(null, mBuilder, id, title, message, timeStamp, contentIntent);
                    }
                }
                else
                {
                    Show(null, mBuilder, id, title, message, timeStamp, contentIntent);
                }
            }
            else
            {
                Show(null, mBuilder, id, title, message, timeStamp, contentIntent);
            }
        }

        /**
         * Downloading push notification image before displaying it in
         * the notification tray
         */
        public Bitmap GetBitmapFromURL(string strURL)
        {
            // Any Java exception from a bad URL or a failed connection is printed and becomes
            // null, which the caller treats as no picture.
            try
            {

                Java.Net.URL url = new Java.Net.URL(strURL);
                Java.Net.HttpURLConnection connection = (Java.Net.HttpURLConnection)url.OpenConnection();
                connection.DoInput = true;
                connection.Connect();
                System.IO.Stream input = connection.InputStream;
                // DecodeStream also yields null when the bytes are not a decodable image.
                Bitmap myBitmap = BitmapFactory.DecodeStream(input);
                return myBitmap;
            }
            catch (Java.Lang.Exception e)
            {
                e.PrintStackTrace();
                return null;
            }
        }

        /// <summary>
        /// normalsound takes priority over softsound, and with neither the result is Uri.Empty. For
        /// example, (true, false), as Show passes, gives the raw "notification" resource.
        /// </summary>
        public Android.Net.Uri GetAlarmSound(bool normalsound, bool softsound)
        {
            Android.Net.Uri alarmSound = Android.Net.Uri.Empty;
            if (normalsound)
            {
                // An android.resource URI of the form scheme, package name and raw resource id
                // lets the sound be played from the app's own resources.
                alarmSound = Android.Net.Uri.Parse("android.resource://" + mContext.PackageName + "/" + Resource.Raw.notification);
            }
            else if (softsound)
            {
                alarmSound = Android.Net.Uri.Parse("android.resource://" + mContext.PackageName + "/" + Resource.Raw.notificationsoft);
            }
            return alarmSound;
        }

        /**
         * Method checks if the app is in background or not
         */
        public static bool IsAppIsInBackground(Context context)
        {
            bool isInBackground = true;
            var am = (ActivityManager)context.GetSystemService(Context.ActivityService);
            // From API 21 the running processes are scanned: the app counts as foreground if any
            // foreground-importance process lists this package. Below that, the top activity of
            // the top task decides instead.
            if ((int)Build.VERSION.SdkInt > 20)
            {
                var runningProcesses = am.RunningAppProcesses;
                foreach (var processInfo in runningProcesses)
                {
                    if (processInfo.Importance == Importance.Foreground)
                    {
                        foreach (var activeProcess in processInfo.PkgList)
                        {
                            if (activeProcess.Equals(context.PackageName))
                            {
                                // There is no break, so the scan continues, but once false the
                                // result cannot go back to true.
                                isInBackground = false;
                            }
                        }
                    }
                }
            }
            else
            {
                // Only the single top task is requested; its top activity's package is compared
                // with this app's.
                var taskInfo = am.GetRunningTasks(1);
                var componentInfo = taskInfo[0].TopActivity;
                if (componentInfo.PackageName.CompareTo(context.PackageName) == 0)
                {
                    isInBackground = false;
                }
            }

            return isInBackground;
        }

        /**
         * Method to clear all notifications from notification bar
         */
        public static void ClearNotifications(Context context)
        {
            var notificationManager = (NotificationManager)context.GetSystemService(Context.NotificationService);

            // CancelAll removes every notification this app has posted, including the one Show
            // posts.
            notificationManager.CancelAll();
        }

        public static long GetTimeMilliSec(string timeStamp)
        {
            // The parse pattern expects year-month-day then 24-hour hour:minute:second, read in
            // the device's default time zone.
            var format = new Android.Icu.Text.SimpleDateFormat("yyyy-MM-dd HH:mm:ss");
            try
            {
                Date date = format.Parse(timeStamp);
                return date.Time;
            }
            catch (Android.Net.ParseException e)
            {
                e.PrintStackTrace();
            }
            catch (Java.Lang.Exception e)
            {
                e.PrintStackTrace();
            }

            // Unparseable input, null included, ends here with 0, which Show hands to SetWhen as
            // the epoch time.
            return 0;
        }

        public static void CreateNotificationChannels(Context context)
        {
            // Create the NotificationChannel, but only on API 26+ because
            // the NotificationChannel class is new and not in the support library

            for (int i = 0; i < ChannelDefinitions.Length; i++)
            {
                var channel = ChannelDefinitions[i];
                NotificationUtils.CreateNotificationChannel(context, channel.id, channel.name, channel.description, channel.importance);
            }
        }

        public static void CreateNotificationChannel(Context context, string id, string name, string description,
            NotificationImportance importance)
        {
            // NotificationChannel exists only from API 26, so earlier versions skip channel
            // creation entirely.
            if ((int)Build.VERSION.SdkInt >= 26)
            {
                var channel = new NotificationChannel(id, name, importance);
                if (!string.IsNullOrEmpty(description))
                {
                    channel.Description = description;
                }
                var notificationManager =
                    (NotificationManager) context.GetSystemService(Context.NotificationService);
                // Calling this again with an id that already exists does not add a second channel.
                notificationManager.CreateNotificationChannel(channel);
            }
        }

        public static void SavePushTokenInPrefs(string token)
        {
            // The cached value is what the one-argument SetPushTokenForUser and DeletePushToken
            // later read through GetFirebaseId.
            LocalCache.SetFirebaseId(token);
        }

        public static async System.Threading.Tasks.Task SetPushTokenForCurrentUser(string pushToken)
        {
            var currentUserAuthToken = AuthorizationProvider.Get(Application.Context);
            // An empty stored auth token means no signed-in user, so nothing is sent and only a
            // log line is written.
            if (currentUserAuthToken.Length > 0)
            {
                // The account is refreshed for the cached username. The AuthToken returned here,
                // not the stored one, is used for the server call.
                var info = await AccountHelper.QueryAndRefresh(Application.Context, LocalCache.GetUsername());
                if (info != null)
                {
                    Diagnostics2.Log("attempting to save token to server for current user");

                    // The status code is not checked here; the private overload logs success or
                    // failure itself.
                    var response = await SetPushTokenForUser(info.AuthToken, pushToken);
                }
                else
                {
                    Diagnostics2.Log("failed to save pushtoken -no user info for current settings");
                }
            }
            else
            {
                Diagnostics2.Log("failed to save pushtoken - no current user authtoken in settings");
            }
        }

        public static async Task<HttpStatusCode> SetPushTokenForUser(string authtoken)
        {
            // The cached token is preferred, and Firebase is asked only when the cache is empty.
            var instanceId = LocalCache.GetFirebaseId();
            if (String.IsNullOrEmpty(instanceId))
            {
                try
                {
                    var tcs = new OnFirebaseTokenAcquiredCallback();
                    FirebaseMessaging.Instance.GetToken().AddOnCompleteListener(tcs);
                    instanceId = await tcs.GetTokenAsync();

                }
                catch { }

            }

            if (!String.IsNullOrEmpty(instanceId))
            {
                var response = await SetPushTokenForUser(authtoken, instanceId);
                return response;
            }

            // With no token at all, nothing is sent and OK is still returned.
            return HttpStatusCode.OK;
        }
        private static async Task<HttpStatusCode> SetPushTokenForUser(string authToken, string pushToken)
        {
            HttpStatusCode response = HttpStatusCode.InternalServerError;
            // The request runs on the thread pool, and awaiting t rethrows any exception the
            // lambda raised.
            var t = System.Threading.Tasks.Task.Run(async () =>
            {
                // The scope is disposed when the lambda ends, after the registration request has
                // completed.
                using var loggingContext = MainApp.Container
                    .BeginLifetimeScope(); // result of this needs to be disposable.

                var dataClient = Autofac.ResolutionExtensions.Resolve<IApiClient>(loggingContext);
                var marketplaceClient = dataClient.FetchByCode(authToken, 0, null, CancellationToken.None);


                string deviceId = Helpers.GetDeviceId();

                var registerPushTokenTask = marketplaceClient.RegisterPushToken(new RegisterPushTokenRequest()
                {
                    Token = pushToken,
                    OSType = EOSType.Android,
                    OSBuildNumber = Convert.ToByte((int)Build.VERSION.SdkInt),
                    Disabled = false,
                    DeviceId = deviceId,
                    IssuedUTC = new ApiDate(DateTime.UtcNow).ApiString
                });

                response = await registerPushTokenTask;

                // Only exactly 200 is logged as success; any other status is logged with its code.
                if ((int)response == 200)
                {
                    Diagnostics2.Log("push token set response: OK");
                }
                else
                {
                    Diagnostics2.Log($"Failed to set push token_response code:{response}");
                }
            });
            await t;
            return response;
        }
        public static async Task<bool> DeletePushToken(string authtoken)
        {
            String deviceToken = LocalCache.GetFirebaseId();
            // With no cached token, nothing is sent to the server and true is returned.
            if (!string.IsNullOrEmpty(deviceToken))
            {
                using var loggingContext = MainApp.Container
                    .BeginLifetimeScope(); // result of this needs to be disposable.

                var dataClient = Autofac.ResolutionExtensions.Resolve<IApiClient>(loggingContext);
                var marketplaceClient = dataClient.FetchByCode(authtoken, 0, null, CancellationToken.None);
                var response = await marketplaceClient.UnregisterPushToken(deviceToken);
                // Success means the server answered exactly OK; the cached token is not cleared
                // here either way.
                return response == HttpStatusCode.OK;
            }
            return true;
        }

        /// <summary>
        /// Posts the notification: the picture as a big picture when there is one, otherwise the
        /// whole text. It sounds, shows the push's time, and goes away when tapped. Each one takes
        /// the place of the last, as its intent does.
        /// </summary>
        void Show(Bitmap bigPicture, NotificationCompat.Builder builder, int icon, string title, string message, string timeStamp, PendingIntent contentIntent)
        {
            // Every notification uses the normal sound. On API 26 and later the channel's
            // settings, not SetSound, decide what is heard.
            builder.SetSmallIcon(icon)
                .SetContentTitle(title)
                .SetContentText(message)
                .SetAutoCancel(true)
                .SetContentIntent(contentIntent)
                .SetSound(GetAlarmSound(true, false))
                .SetWhen(GetTimeMilliSec(timeStamp));

            if (bigPicture != null)
            {
                // The message becomes the summary line shown under the expanded picture.
                builder.SetStyle(new NotificationCompat.BigPictureStyle().BigPicture(bigPicture).SetSummaryText(message));
            }
            else
            {
                // BigTextStyle lets a long message expand to its full length instead of being cut
                // to one line.
                builder.SetStyle(new NotificationCompat.BigTextStyle().BigText(message));
            }

            var notificationManager = (NotificationManager)mContext.GetSystemService(Context.NotificationService);
            notificationManager.Notify(0, builder.Build());
        }
    }
}
