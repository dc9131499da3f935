/*
 * Displays a message screen described by a SimpleMessageViewModel: a title, a comment, up to two
 * buttons and one icon. The caller sets ViewModel before commit. On recreation, the JSON saved
 * under "viewmodel" in OnSaveInstanceState is read back and replaces it. Button presses are
 * reported through ButtonClick with the pressed button's text, and the primary button also
 * navigates back.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using mp.Core.ViewModels;
using mp.Libs;
using Newtonsoft.Json;

namespace mp.Fragments
{
    public partial class SimpleMessageFragment :BaseFragment
    {
        private Button mbtnPrimary;
        private Button mbtnSecondary;
        private ImageView mImvSuccess;
        private ImageView mImvWarning;
        private ImageView mImvError;
        /// <summary>
        /// Bundle key for the serialized ViewModel, used by both the save and the restore.
        /// </summary>
        private const string viewmodel = "viewmodel";
        private TextView mTvTitle;
        private TextView mTvDescription;
        /// <summary>
        /// Null bundles are ignored; otherwise the whole view model is stored as one JSON string.
        /// </summary>
        private void SavedInstancestate(Bundle bundle)
        {
            if (bundle != null)
            {
                bundle.PutString(viewmodel, JsonConvert.SerializeObject(ViewModel));
            }
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The same restore runs in OnCreate, OnCreateView and OnViewCreated with the saved
            // bundle. On first creation that bundle is null and the caller's ViewModel stays.
            // After recreation, each call deserializes again and replaces ViewModel with a new
            // instance.
            RetrieveViewStateValues(savedInstanceState);
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            RetrieveViewStateValues(savedInstanceState);
            View view = inflater.Inflate(Resource.Layout.simple_message, container, false);
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            RetrieveViewStateValues(savedInstanceState);
            mTvTitle = view.FindViewById<TextView>(Resource.Id.tvMessages);
            mTvDescription = view.FindViewById<TextView>(Resource.Id.tvDescription);
            mbtnPrimary = view.FindViewById<Button>(Resource.Id.btnprimaryActtion);
            mbtnSecondary = view.FindViewById<Button>(Resource.Id.btnAlternative);
            mImvWarning = view.FindViewById<ImageView>(Resource.Id.imvWarningIcon);
            mImvSuccess = view.FindViewById<ImageView>(Resource.Id.imvsuccessicon);
            mImvError = view.FindViewById<ImageView>(Resource.Id.imvErrorIcon);
            mbtnPrimary.Click+=BackAction_Click;
            mbtnSecondary.Click+=mbtnSecondary_Click;
            // Runs only after every view has been found, because it writes to all of them.
            updatevieww();
        }

        /// <summary>
        /// What the screen shows; set it before the fragment is committed. A saved one replaces it on
        /// recreation.
        /// </summary>
        public SimpleMessageViewModel ViewModel { get; set; } = new SimpleMessageViewModel();

        /// <summary>
        /// Told which button was pressed, by the button's text.
        /// </summary>
        public event SimpleMessageEventHandler ButtonClick;

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            SavedInstancestate(outState);
        }

        /// <summary>
        /// A bundle without a saved view model leaves the current one.
        /// </summary>
        private void RetrieveViewStateValues(Bundle bundle)
        {
            // An empty string is treated like a missing key.
            string json = bundle?.GetString(viewmodel);
            if (!string.IsNullOrEmpty(json))
            {
                ViewModel = JsonConvert.DeserializeObject<SimpleMessageViewModel>(json);
            }
        }

        /// <summary>
        /// Shows the title, the comment, each button the view model asks for with its text, and the
        /// icon of its type (none for None).
        /// </summary>
        private void updatevieww()
        {
            mTvTitle.Text = ViewModel.ViewTitle;
            mTvDescription.Text = ViewModel.Comment;
            mbtnPrimary.Text = ViewModel.PrimaryButtonText;
            mbtnPrimary.Visibility = ViewModel.HasPrimaryButton ? ViewStates.Visible : ViewStates.Gone;
            mbtnSecondary.Text = ViewModel.SecondaryButtonText;
            mbtnSecondary.Visibility = ViewModel.HasSecondaryButton ? ViewStates.Visible : ViewStates.Gone;
            // Each icon is compared with its own type, so at most one is visible; any other value
            // hides all three.
            mImvSuccess.Visibility = ViewModel.Icon == SimpleMessageIconType.Tick ? ViewStates.Visible : ViewStates.Gone;
            mImvWarning.Visibility = ViewModel.Icon == SimpleMessageIconType.Warning ? ViewStates.Visible : ViewStates.Gone;
            mImvError.Visibility = ViewModel.Icon == SimpleMessageIconType.Cross ? ViewStates.Visible : ViewStates.Gone;
        }

        /// <summary>
        /// The primary button is told, then goes back, as the back key does.
        /// </summary>
        private void BackAction_Click(object sender, EventArgs e)
        {
            // The handler runs before OnBackPressed, while the fragment is still attached. It
            // receives the button's current text, so a handler that matches on text depends on
            // PrimaryButtonText.
            ButtonClick?.Invoke(this, new SimpleMessageEventArgs(mbtnPrimary.Text));
            Activity.OnBackPressed();
        }

        private void mbtnSecondary_Click(object sender, EventArgs e)
        {
            // Unlike the primary button, this one does not navigate; the handler decides what
            // happens next.
            ButtonClick?.Invoke(this, new SimpleMessageEventArgs(mbtnSecondary.Text));
        }
    }
}
