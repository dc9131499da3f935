/*
 * Runs work that screens start by intent: syncing the remote data cache, checking the server's
 * version info for this app, and starting or replying to message threads. NewIntent packs an
 * action number, a JSON model and a token into the intent, and OnHandleIntent reads them back and
 * starts the matching task. Each task resolves its API client from a new Autofac lifetime scope,
 * passing the service itself as the ApiOptions, and reports its result by local broadcast. Error
 * details recorded by LoadErrorAsync live in instance fields that initialize clears for each
 * intent and broadcastStatusAsync sends after the cache load.
 */
using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using AndroidX.LocalBroadcastManager.Content;
using Autofac;
using Firebase.Crashlytics;
using RalmeMex;
using Newtonsoft.Json;
using mp.Core.Models;
using mp.Libs;

namespace mp.Services
{
    [Service(Exported = false, Permission = "com.wellania.app.PRIVATE_RESOURCE")]
    public partial class BackgroundService : IntentService, ApiOptions
    {
        /// <summary>
        /// The numbers travel in intents as ints; OnHandleIntent has a case for each value except
        /// Unknown.
        /// </summary>
        public enum Actions
        {
            Unknown = 0,
            LoadCache = 1,
            CreateListing = 2,
            SendMessage = 3,
            CheckForUpdates = 4,
        }

        public const string I_ACTION = "action";
        public const string I_MODEL = "model";
        public const string I_TOKEN = "token";

        /// <summary>
        /// Error state for the status broadcast: LoadErrorAsync sets all four, initialize resets
        /// them, and the catch blocks in loadCategoriesAsync clear the title, message and flag
        /// unless a_modalError was set.
        /// </summary>
        string a_errorTitle;
        string a_errorMessage;
        bool a_modalError;
        bool a_sendErrorLoggedInFlag;

        /// <summary>
        /// Static, so shared by every instance; while true, loadCategoriesAsync does not reuse the
        /// saved cache file and syncs with an empty token even when the indexes match.
        /// </summary>
        static bool a_CheckUpdateChecksSuppressed;

        public BackgroundService()
        {
            initialize();
        }

        /// <summary>
        /// A null model is serialized as the JSON text null, which getModel reads back as null, so
        /// CreateListing and SendMessage intents without a model do nothing.
        /// </summary>
        public static Intent NewIntent(Context context, Actions action, string token = "", object model = null)
        {
            var fIntent = new Intent(context, typeof(BackgroundService));
            fIntent.PutExtra(I_ACTION, (int)action);
            fIntent.PutExtra(I_MODEL, JsonConvert.SerializeObject(model));
            fIntent.PutExtra(I_TOKEN, token);
            return fIntent;
        }

        /// <summary>
        /// Why do we need a separate method (rather than straightforward usage of the enum?)
        /// 
        /// Well, I understand why Google uses proprietary enumerators when defining intent extras as the normal
        /// use-case is that the extra lives as long as the intent, but in our case, an enum may diverge over time ...
        /// A good "workaround" is to use an int and then (check) convert ... slow but steady ...
        /// 
        /// So we use these methods to ensure we don't fail to convert an int to enum, eg. if we define a new
        /// enum (or rearrange the enum values), any old intents will either fail to invoke or generate an error
        /// stream in the manifest.
        /// </summary>
        /// <param name="intent">Intent.</param>
        Actions getAction(Intent intent)
        {
            // A missing extra gives Unknown (0); OnHandleIntent starts no work for Unknown or for
            // any number it has no case for.
            var at = intent.GetIntExtra(I_ACTION, (int)BackgroundService.Actions.Unknown);

            // The int is parsed through its text: an extra of 2 becomes "2" and then
            // CreateListing.
            if(Enum.TryParse<Actions>(at.ToString(), out Actions actionType))
            {
                return actionType;
            }

            return Actions.Unknown;
        }

        string getToken(Intent intent)
        {
            return intent.GetStringExtra(I_TOKEN) ?? "";
        }

        T getModel<T>(Intent intent)
        {
            // Any deserialization error is dropped and default(T) returned; the callers treat null
            // as nothing to send.
            T model = default(T);

            try
            {
                model = JsonConvert.DeserializeObject<T>(intent.GetStringExtra(I_MODEL));
            }
            catch
            {
            }

            return model;
        }

        protected override void OnHandleIntent(Intent intent)
        {
            // Clears error state left by the previous intent before this one's work can record new
            // errors.
            initialize();

            // Each action runs through TaskRunner2 to its end, so the service stops only after the
            // work and the next intent's initialize() cannot reset fields a running task uses.
            switch (getAction(intent))
            {
                case Actions.LoadCache:
                    // The status broadcast waits for the load, so it carries any error recorded
                    // while loading.
                    TaskRunner2.Run(async () => { await loadCategoriesAsync(); await broadcastStatusAsync(); });
                    break;

                case Actions.CreateListing:
                    TaskRunner2.Run(() => createMessageThread(intent));
                    break;

                case Actions.SendMessage:
                    TaskRunner2.Run(() => sendMessage(intent));
                    break;

                case Actions.CheckForUpdates:
                    TaskRunner2.Run(() => loadCacheAsync());
                    break;
            }
        }

        string a_now
        {
            get { return DateTime.UtcNow.ToString(Constants.UK_DATE_TIME_FORMAT); }
        }

        /// <summary>
        /// Asks the server for version info on the installed app, saves it in LocalCache or clears
        /// it, then broadcasts CheckForUpdatesResultAction with a flag that is true only when a
        /// result was saved.
        /// </summary>
        private async Task loadCacheAsync()
        {
            VersionResult responseBody = null;
            bool versionLoaded = false;

            try
            {
                string currentApplicationVersion = null;
                int currentVersionNumber = 0;

                Helpers.GetVersionInfo(Android.App.Application.Context, out currentApplicationVersion, out currentVersionNumber);

                // Without a positive version number no request is made and the flag stays false.
                if (currentVersionNumber > 0)
                {
                    using (var lifeScope = MainApp.Container.BeginLifetimeScope())
                    {
                        var service = lifeScope.Resolve<IApiClient>();
                        var client = service.FetchById(0, this, default(CancellationToken));

                        var versionRequest = new VersionRequest()
                        {
                            Platform = RalmeMex.PlatformType.Android,
                            PackageName = Android.App.Application.Context.PackageName,
                            Version = currentApplicationVersion,
                            VersionNum = currentVersionNumber
                        };

                        var result = await client.GetVersion(versionRequest);
                        // Anything but OK with a body clears the saved result, so older version
                        // info is not kept.
                        if (result.Item1 == HttpStatusCode.OK && result.Item2 != null)
                        {
                            // save versionResult
                            responseBody = result.Item2;

                            LocalCache.SaveVersionResult(responseBody);
                            versionLoaded = true;
                        }
                        else
                        {
                            LocalCache.ClearVersionResult();
                        }
                    }
                }
            }
            catch
            {
            }

            // Reached after errors too, which the empty catch drops, so listeners still get an
            // answer, with the flag false.
            var broadcastManager = LocalBroadcastManager.GetInstance(this.ApplicationContext);

            if (broadcastManager != null)
            {
                Intent i = new Intent(BroadcastIntents.CheckForUpdatesResultAction);
                i.PutExtra(BroadcastIntents.FlagExtra, versionLoaded);
                broadcastManager.SendBroadcast(i);
            }
        }

        /// <summary>
        /// Reports the login state together with the error title, message and flag recorded during
        /// the run, under the "BackgroundStatus" action.
        /// </summary>
        async Task broadcastStatusAsync()
        {
            Diagnostics2.Log(GetType().Name + " broadcastStatus Start");

            bool isLoggedIn = await LoginChecker.CheckAsync(this);

            Diagnostics2.Log(GetType().Name + " broadcastStatus Completed");

            var broadcastManager = LocalBroadcastManager.GetInstance(this.ApplicationContext);

            if (broadcastManager != null)
            {
                Intent i = new Intent("BackgroundStatus");
                i.PutExtra(BroadcastIntents.FlagExtra, isLoggedIn);
                i.PutExtra(BroadcastIntents.PendingExtra, a_errorTitle);
                i.PutExtra(BroadcastIntents.SecondaryExtra, a_errorMessage);
                i.PutExtra(BroadcastIntents.TertiaryExtra, a_sendErrorLoggedInFlag);
                broadcastManager.SendBroadcast(i);
            }
        }

        /// <summary>
        /// Brings the remote client's data up to date and saves it to the cache file; returns true
        /// when the client is already connected or ready or the sync gives a non-negative result,
        /// and false after any exception.
        /// </summary>
        async Task<bool> loadCategoriesAsync()
        {
            bool returnValue = false;

            try
            {
                using (var lifeScope = MainApp.Container.BeginLifetimeScope())
                {
                    var service = lifeScope.Resolve<IApiClient>();
                    var remoteClient = lifeScope.Resolve<IRemoteClient>();

                    // A connected or ready client needs no sync, so the index check and the error
                    // handling below are skipped.
                    if (remoteClient.IsConnected() || remoteClient.IsReady())
                    {
                        returnValue = true;
                    }
                    else
                    {
                        var client = service.FetchById(0, this, default(CancellationToken));

                        var response = await client.GetCount();
                        // A non-OK status is thrown as HttpStatusException so the catch below can
                        // decide by status whether to log it.
                        if (response.Item1 != HttpStatusCode.OK)
                        {
                            codeLocation.GetLocation(330, "background - loadCategories", "FetchCount");
                            throw new HttpStatusException(response.Item1);
                        }

                        int _category_LatestLastUpdatedId = response.Item2;
                        var _category_LastUpdatedId = LocalCache.GetDeviceIndex();

                        Diagnostics2.Log(string.Format("{0} ==> LastUpdateId: {1}, Latest: {2}", GetType().Name, _category_LastUpdatedId, _category_LatestLastUpdatedId));

                        string sessionToken = "";
                        // The saved file is reused only when the stored index equals the server's
                        // and is not negative: stored 5 and latest 5 reads the file as the session
                        // token, while stored 5 and latest 6, or a stored -1, syncs from an empty
                        // token.
                        if (_category_LastUpdatedId == _category_LatestLastUpdatedId && _category_LastUpdatedId >= 0 && !a_CheckUpdateChecksSuppressed)
                        {
                            Diagnostics2.Log(string.Format("{0} ==> LastUpdateId: {1} - Existing Data OK", GetType().Name, _category_LastUpdatedId));
                            sessionToken = await Helpers.ReadCacheFile(this.ApplicationContext);
                        }
                        else
                        {
                            Diagnostics2.Log(GetType().Name + " ==> New Data Required");
                        }

                        int executeResult = await remoteClient.ExecuteAsync(this, sessionToken);
                        // Result 1 is logged as a completed sync and 2 as skipped; only a
                        // completed sync writes the cache file.
                        if (executeResult == 1)
                        {
                            Diagnostics2.Log(GetType().Name + " ==> Sync Completed");

                            // The cast takes the resolved remote client to be a PageLoader; its
                            // cache is serialized to text for the file.
                            string sessionKey = ((PageLoader)remoteClient).Cache.Serialize();
                            if (await Helpers.SaveCacheFile(this.ApplicationContext, sessionKey))
                            {
                                // The index is stored only after the file is saved, so a failed
                                // save makes the next run sync again instead of reading an old
                                // file as current.
                                LocalCache.SetDeviceIndex(_category_LatestLastUpdatedId);
                                Diagnostics2.Log(string.Format("{0} ==> Notifications Cleared: {1}", GetType().Name, _category_LatestLastUpdatedId));
                            }
                        }
                        else if (executeResult == 2)
                        {
                            Diagnostics2.Log(GetType().Name + " ==> Sync Skipped");
                        }

                        returnValue = executeResult >= 0;
                    }
                }
            }
            catch (HttpStatusException api400Error)
            {
                // An error reported through LoadErrorAsync during this run is kept for
                // broadcastStatusAsync; without one the status broadcast carries no error.
                if (!a_modalError)
                {
                    a_errorTitle = a_errorMessage = null;
                    a_sendErrorLoggedInFlag = false;
                }

                // NoContent (204) and ServiceUnavailable (503) are not logged; any other status
                // goes to Crashlytics with the recorded code location.
                if (api400Error.StatusCode != HttpStatusCode.NoContent &&
                    api400Error.StatusCode != HttpStatusCode.ServiceUnavailable)
                {
                    LogException(new System.Exception(codeLocation.ToString(string.Format("##Background-Serv## CategoryCacheAPIErr, Status {0}", api400Error.StatusCode))));
                }
            }
            catch 
            {
                if (!a_modalError)
                {
                    a_errorTitle = a_errorMessage = null;
                    a_sendErrorLoggedInFlag = false;
                }

                // Any other exception is logged with a fixed message only; its own message and
                // type are not included.
                LogException(new System.Exception(codeLocation.ToString("##Background-Serv## CategoryCacheError")));
            }

            return returnValue;
        }

        /// <summary>
        /// Crashlytics takes Java throwables, so only the message of the .NET exception is carried
        /// over, wrapped in a new Throwable.
        /// </summary>
        public void LogException(System.Exception exception)
        {
            FirebaseCrashlytics.Instance.RecordException(new Java.Lang.Throwable(exception.Message));
        }

        /// <summary>
        /// Only the title, message and connection flag are kept; requestId, allowretry and
        /// dismissDlgEvent are not used. Setting a_modalError keeps the catch blocks of
        /// loadCategoriesAsync from clearing these values.
        /// </summary>
        public Task<bool> LoadErrorAsync(int requestId, string title, string error, bool allowretry, bool isconnectionerror, System.Threading.EventWaitHandle dismissDlgEvent)
        {
            a_errorTitle = title;
            a_errorMessage = error;
            a_modalError = true;
            a_sendErrorLoggedInFlag = isconnectionerror;

            // Background service does not handle the error - we just ensure that the parameters are set for the parent thread.
            return Task.FromResult<bool>(false);
        }

        /// <summary>
        /// Where a failed step of the cache load was, for the exception it logs.
        /// </summary>
        ErrorLocation codeLocation = new ErrorLocation();

        /// <summary>
        /// Called by the constructor and at the start of every OnHandleIntent, so no intent sees
        /// errors recorded for an earlier one.
        /// </summary>
        void initialize()
        {
            a_errorTitle = null;
            a_errorMessage = null;
            a_modalError = false;
            a_sendErrorLoggedInFlag = false;
        }

        /// <summary>
        /// Replies in the model's thread, or starts one on its item with its recipient, then sends
        /// the result out as sendMessage does.
        /// </summary>
        async Task createMessageThread(Intent intent)
        {
            var model = getModel<SendMessageRequest>(intent);
            // A missing or unreadable model ends the action with no broadcast.
            if (model == null)
                return;

            using (var lifeScope = MainApp.Container.BeginLifetimeScope())
            {
                // The client is fetched by the token from the intent, an empty string if none was
                // given.
                var client = lifeScope.Resolve<IApiClient>().FetchByName(getToken(intent), 0, this, default(CancellationToken));
                var result = await ItemClient.CreateThreadAsync(client, model.ThreadID, model.RecipientID, model.ItemID, model.Message, model.UID);
                // The status, the item and the message's UID let the screen match the reply to the
                // text it shows as pending; the comment is null when the send failed.
                LocalBroadcastManager.GetInstance(this.ApplicationContext).SendBroadcast(BroadcastIntents.CreateCommentIntent((int)result.Item1, model.ItemID, model.UID, result.Item2?.MessageInfo));
            }
        }

        /// <summary>
        /// Replies in the model's existing thread with the intent's token, then broadcasts the
        /// status, item, UID and returned comment just as createMessageThread does.
        /// </summary>
        async Task sendMessage(Intent intent)
        {
            var model = getModel<SendMessageRequest>(intent);
            if (model == null)
                return;

            using (var lifeScope = MainApp.Container.BeginLifetimeScope())
            {
                var client = lifeScope.Resolve<IApiClient>().FetchByName(getToken(intent), 0, this, default(CancellationToken));
                var result = await client.SendMessage(model.ThreadID, model.Message, model.UID);
                LocalBroadcastManager.GetInstance(this.ApplicationContext).SendBroadcast(BroadcastIntents.CreateCommentIntent((int)result.Item1, model.ItemID, model.UID, result.Item2?.MessageInfo));
            }
        }
    }
}
