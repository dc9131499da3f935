using Android.Content;
using Android.OS;
using Android.Views;
using AndroidX.Fragment.App;
using Autofac;
using Firebase.Crashlytics;
using Java.Lang;
using mp.Activities;
using mp.Core.ViewModels;
using mp.Libs;
using Newtonsoft.Json;
using System;
using System.Reflection;

namespace mp.Fragments
{
    public partial class BaseFragment : AndroidX.Fragment.App.Fragment
    {
        /// <summary>
        /// Bundle key under which the serialized SavedInstanceState object is stored and later
        /// restored.
        /// </summary>
        private const string TAG_BASE_VIEWMODEL = "base_viewmodel";
        private const string TAG_TOKENACQ = "base_tokenacq";
        /// <summary>
        /// Monitor object guarding DoAcquiredTokenOnce so that only one caller at a time runs the
        /// token notification.
        /// </summary>
        private object _syncObjTokenAcq;
        private object _syncObjTokenAlreadyAcq;
        private bool _tokenAcquired;
        protected ILifetimeScope FragmentScope;
        protected IApiClient ClientFact;
        protected IRemoteClient CacheFact;
        private DateTime _lastPressed;

        public IApiClient GetClientFactory()
        {
            return ClientFact;
        }

        public virtual void OnTokenAcquired()
        {
            //do nothing here except override if need 
            //to respond to this notification
        }

        public virtual void OnTokenAlreadyAcquired()
        {
            //do nothing here except override if need
            //to respond to this notification
        }

        /// <summary>
        /// Reads the flag under the same lock that SetTokenAcquired and ClearTokenAcquired take, so
        /// a reader sees the latest write.
        /// </summary>
        public bool TokenAcquired()
        {
            bool ret;
            lock (this)
            {
                ret = _tokenAcquired;
            }

            return ret;
        }

        public bool IsEditMode
        {
            get
            {
                return SavedInstanceState.IsEditMode;
            }
        }

        public virtual string GetTitle()
        {
            //override if sublcass wants to force
            //to set the toolbar title
            return null;
        }

        /// <summary>
        /// Reads the flag without taking the lock, unlike TokenAcquired.
        /// </summary>
        public bool GetTokenAcquired()
        {
            return _tokenAcquired;
        }

        public void SetTokenAcquired()
        {
            lock (this)
            {
                _tokenAcquired = true;
            }
        }

        public void ClearTokenAcquired()
        {
            lock (this)
            {
                _tokenAcquired = false;
            }
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // The scope is disposed after the base teardown, so nothing resolved from it should be
            // used once OnDestroy has run.
            FragmentScope.Dispose();
        }

        private void SaveInstanceState(Bundle outState)
        {
            if (outState != null)
            {
                // The whole state object goes into the bundle as JSON under TAG_BASE_VIEWMODEL,
                // together with the token flag.
                outState.PutString(TAG_BASE_VIEWMODEL, JsonConvert.SerializeObject(SavedInstanceState));
                outState.PutBoolean(TAG_TOKENACQ, _tokenAcquired);
            }
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            SaveInstanceState(outState);
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // On first creation there is no saved bundle, so the fragment arguments seed the state
            // instead.
            LoadInstanceState(savedInstanceState ?? Arguments);

            // The options menu is enabled only when the fragment class asks for its default menu
            // ([FragmentOptions(HasDefaultMenu = true)]), which is where edit mode is entered.
            if (SavedInstanceState.HasDefaultMenu)
            {
                //assume fragment support selection - enable option menu
                HasOptionsMenu = true;
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            //check for edit mode - if user presses back -
            //cancel edit mode
            int itemId = item.ItemId;
            // While in edit mode, the toolbar Home button cancels edit mode and consumes the event
            // instead of navigating up.
            if (itemId == Android.Resource.Id.Home && IsEditMode)
            {
                EnableEditMode(false, -1, "");
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // State is loaded again here, after OnCreate, from the same source: the saved bundle
            // or else the arguments.
            LoadInstanceState(savedInstanceState ?? Arguments);

            // Edit mode is restored only after a recreation, keeping the saved selection count so
            // the edit UI comes back as it was.
            if (savedInstanceState != null && IsEditMode)
            {
                EnableEditMode(true, SavedInstanceState.EditSelectedCount, "");
            }
        }

        public override void OnResume()
        {
            base.OnResume();
            CheckAwake();
        }
        
        
        /// <summary>
        /// TryEnter does not wait, so a call made while another call holds the monitor does nothing
        /// at all and fires neither notification.
        /// </summary>
        public void DoAcquiredTokenOnce()
        {
            //dont call this from an async function - we need to hold onto the monitor during the entire context of this call
            bool lockT = false;
            System.Threading.Monitor.TryEnter(_syncObjTokenAcq, ref lockT);
            if (lockT)
            {
                try
                {
                    // Duplicate top-level fragments are detached before the notification runs, so
                    // only one copy reacts to it.
                    DedupeTopLevelFragments();

                    // The check and the set happen inside the monitor, so OnTokenAcquired fires
                    // once until ClearTokenAcquired resets the flag; later calls get
                    // OnTokenAlreadyAcquired.
                    if (!TokenAcquired())
                    {
                        SetTokenAcquired();
                        OnTokenAcquired();
                    }
                    else
                    {
                        OnTokenAlreadyAcquired();
                    }
                }
                finally
                {
                    // The monitor is released in finally, so an exception thrown by an override
                    // still lets the next call enter.
                    System.Threading.Monitor.Exit(_syncObjTokenAcq);
                }
            }
        }

        private void DedupeTopLevelFragments()
        {
            //this handles the lifecycle mgmt duplicate creation of fragments in main activity
            FragmentHelper.DetachDuplicateFragmentsOfType(Context, SupportUI.SafeGetSupportFragmentManager(GetBaseActivity()));
        }

        public virtual void OnEditModeStarted()
        {
            //do nothing here - subclasses can override
            //to respond to this notification
        }

        public virtual void OnEditModeCancelled()
        {
            //do nothing here - subclasses can override
            //to respond to this notification
        }

        private string GetEditSelectedText()
        {
            return string.Format(GetString(Resource.String.edit_mode_selected_count), SavedInstanceState.EditSelectedCount);
        }

        public int GetEditSelectedCount()
        {
            return SavedInstanceState.EditSelectedCount;
        }

        public void ShowLoadError(string error = "")
        {
            if (string.IsNullOrEmpty(error))
            {
                // An empty or null message falls back to the platform alert-title string.
                error = GetString(Android.Resource.String.DialogAlertTitle);
            }
            Helpers.ShowDialog(Activity, null, error, DialogType.OK);
        }

        private void InvalidateAndReload()
        {
            // Detaching and then attaching the same fragment in one transaction makes it rebuild
            // its view.
            if (!IsDetached)
            {
                Activity.SupportFragmentManager
                    .BeginTransaction()
                    .Detach(this)
                    .Attach(this)
                    .Commit();
            }
        }

        //convienience method to log exceptions to cloud logger
        public void LogException(System.Exception e)
        {
            // Only the message is passed on, so the .NET stack trace is not included in the
            // recorded throwable.
            FirebaseCrashlytics.Instance.RecordException(new Java.Lang.Throwable(e.Message));
        }

        public void SwitchChildFragment(int containerId, BaseFragment fragment, string tag, int entryAnimRes, int exitAnimRes)
        {
            // If the container already holds a child it is replaced, optionally with animation;
            // otherwise the new child is added.
            AndroidX.Fragment.App.Fragment frag = ChildFragmentManager.FindFragmentById(containerId);
            if (frag != null)
            {
                FragmentTransaction transaction = ChildFragmentManager.BeginTransaction();
                // Animations are applied only when both resource ids are positive, so passing 0, 0
                // gives no animation.
                if (entryAnimRes > 0 && exitAnimRes > 0)
                {
                    transaction.SetCustomAnimations(entryAnimRes, exitAnimRes);
                }

                transaction.Replace(containerId, fragment, tag).Commit();
            }
            else
            {
                ChildFragmentManager.BeginTransaction().Add(containerId, fragment, tag).Commit();
            }
        }

        public virtual bool OnBackPressed()
        {
            //do nothing unless needed by deriving classes
            return false;
        }

        public override void StartActivity(Intent intent)
        {
            DateTime now = DateTime.Now;
            // A second launch within 1000 ms of the last accepted one is silently dropped, which
            // guards against double taps. For example, a press at 0 ms starts the activity and a
            // press at 600 ms is ignored.
            if ((now - _lastPressed).TotalMilliseconds > 1000)
            {
                _lastPressed = now;
                base.StartActivity(intent);
            }
        }

        public void StartActivity(Intent intent, int requestCode)
        {
            DateTime now = DateTime.Now;
            // This overload shares the same 1000 ms window and timestamp as the plain
            // StartActivity.
            if ((now - _lastPressed).TotalMilliseconds > 1000)
            {
                _lastPressed = now;
                base.StartActivityForResult(intent, requestCode);
            }
        }

        /// <summary>
        /// The launch goes through the throttled StartActivity, so it can be dropped if another
        /// launch happened within the last second.
        /// </summary>
        public void OpenUrl(string url)
        {
            Intent webPage = new Intent(Android.Content.Intent.ActionView);
            webPage.SetData(Android.Net.Uri.Parse(url));
            StartActivity(webPage);
        }

        /// <summary>
        /// The fragment's own state (edit mode, selected count, titles, default menu), kept across
        /// recreation as JSON under TAG_BASE_VIEWMODEL.
        /// </summary>
        protected BaseFragmentViewModel SavedInstanceState;

        public BaseFragment()
        {
            _syncObjTokenAcq = new object();
            _syncObjTokenAlreadyAcq = new object();
            // The class's [FragmentOptions] says whether the fragment has a menu of its own.
            SavedInstanceState = new BaseFragmentViewModel();
            SavedInstanceState.HasDefaultMenu = GetType().GetCustomAttribute<FragmentOptionsAttribute>()?.HasDefaultMenu ?? false;
        }

        public override void OnAttach(Context context)
        {
            base.OnAttach(context);
            // Each attachment gets its own scope of the app's container; OnDestroy disposes it.
            FragmentScope = BootStrap.Container().BeginLifetimeScope();
            ClientFact = FragmentScope.Resolve<IApiClient>();
            CacheFact = FragmentScope.Resolve<IRemoteClient>();
        }

        /// <summary>
        /// Restores what SaveInstanceState wrote; a bundle without it (first creation, arguments)
        /// leaves the state and the token flag as they are.
        /// </summary>
        protected void LoadInstanceState(Bundle bundle)
        {
            if (bundle == null)
            {
                return;
            }

            string json = bundle.GetString(TAG_BASE_VIEWMODEL);
            if (!string.IsNullOrEmpty(json))
            {
                SavedInstanceState = JsonConvert.DeserializeObject<BaseFragmentViewModel>(json);
            }
            if (bundle.ContainsKey(TAG_TOKENACQ))
            {
                _tokenAcquired = bundle.GetBoolean(TAG_TOKENACQ);
            }
        }

        /// <summary>
        /// Once the fragment is resumed on a usable host, the token notification runs.
        /// </summary>
        private void CheckAwake()
        {
            if (Activity.IsSafe())
            {
                DoAcquiredTokenOnce();
            }
        }

        /// <summary>
        /// The app's activity that hosts this fragment, directly or through its parent fragments;
        /// null in any other host.
        /// </summary>
        public BaseActivity RealHostActivity
        {
            get
            {
                return Activity as BaseActivity;
            }
        }

        protected BaseActivity GetBaseActivity()
        {
            return RealHostActivity;
        }

        public bool IsOnline
        {
            get
            {
                return RealHostActivity != null && RealHostActivity.IsNetworkConnected();
            }
        }

        public bool IsUserLoggedIn
        {
            get
            {
                return LocalCache.GetUserId() > 0;
            }
        }

        public void ShowSpinner(bool show)
        {
            RealHostActivity?.ShowSpinner(show);
        }

        /// <summary>
        /// What every request of a screen needs: a usable host that is online.
        /// </summary>
        protected bool ValidatePrereqs()
        {
            return Activity.IsSafe() && IsOnline;
        }

        /// <summary>
        /// Turns edit mode on with the selected count, titled with the given title or else the
        /// count, or off, when the screen's own title comes back; then tells the subclass.
        /// </summary>
        public void EnableEditMode(bool on, int count = 0, string title = "")
        {
            SavedInstanceState.IsEditMode = on;
            SavedInstanceState.EditSelectedCount = on ? count : 0;
            if (on)
            {
                SetBarTitle(string.IsNullOrEmpty(title) ? GetEditSelectedText() : title);
                OnEditModeStarted();
            }
            else
            {
                SetBarTitle(GetTitle() ?? SavedInstanceState.NonEditTitle);
                OnEditModeCancelled();
            }
        }

        /// <summary>
        /// In edit mode the title follows the count.
        /// </summary>
        public virtual void SetEditSelectedCount(int count)
        {
            SavedInstanceState.EditSelectedCount = count;
            if (IsEditMode)
            {
                SetBarTitle(GetEditSelectedText());
            }
        }

        private void SetBarTitle(string title)
        {
            var bar = (Activity as AndroidX.AppCompat.App.AppCompatActivity)?.SupportActionBar;
            if (bar != null)
            {
                bar.Title = title;
            }
        }
    }
}
