/*
 * Runs the photo step of a listing wizard: it shows the listing's photos in a three-column grid,
 * adds new ones from the camera or a picked file, and turns, deletes or drops the selected one
 * from the options menu. A floating button opens two smaller buttons, and each of these asks the
 * host activity for its permission first. A granted answer comes back to
 * OnPermissionRequestResult, which repeats the tap. Pictures come back to OnActivityResult, which
 * shrinks them to the category's size limits (fetched in OnViewCreated) before adding them. The
 * Model's image list is the shared state: the adapter shows it, CheckNoPhotos counts it, and
 * changes are announced by local broadcast.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using System.IO;
using Bumptech.Glide.Request;
using Bumptech.Glide;
using Android.Content;
using Android.Content.PM;
using mp.Adapters;
using mp.Controls;
using AndroidX.LocalBroadcastManager.Content;
using mp.Activities;
using mp.Core.ViewModels;
using mp.Libs;
using Android.Provider;
using Newtonsoft.Json;
using Google.Android.Material.FloatingActionButton;
using Android.Animation;
using Java.Util.Concurrent;

namespace mp.Fragments
{
    public partial class AddListingGetPhotosFragment : WizardFragment
    {
        private class FragmentException : System.Exception
        {
            /// <summary>
            /// Text carried with the exception; the parameterless constructor leaves it empty
            /// rather than null.
            /// </summary>
            public string Detail;
            public FragmentException() { this.Detail = ""; }
            public FragmentException(String Detail) { this.Detail = Detail; }
        }

        class FabVisibilityListener :  Java.Lang.Object, Android.Animation.Animator.IAnimatorListener
        {
            /// <summary>
            /// Hides the option buttons once the closing slide ends. The check matters because the
            /// user may reopen the options while they are still sliding back, and then the views
            /// must stay visible.
            /// </summary>
            public void OnAnimationEnd(Animator animation)
            {
                if (!FabOptionsShowing)
                {
                    msgFabContainer.Visibility = ViewStates.Gone;
                    fabAddFile.SetVisibility(ViewStates.Gone);
                    fabCamera.SetVisibility(ViewStates.Gone);
                }
            }

            public void OnAnimationCancel(Animator animation)
            {
            }

            public void OnAnimationRepeat(Animator animation)
            {
            }

            public void OnAnimationStart(Animator animation)
            {
            }
        }


        /// <summary>
        /// Bundle keys used by SaveState and InitState.
        /// </summary>
        private const String EditingModeKey = "editingmode";
        private const String TitleKey = "title";
        private const String FabOptionsShowingKey = "faboptionsshowing";
        /// <summary>
        /// Request codes for StartActivityForResult, matched in OnActivityResult. These differ from
        /// the permission request ids 1 and 3 used in OnPermissionRequestResult.
        /// </summary>
        private const int SelectPhotoRequest = 1;
        private const int CameraRequest = 2;
        private RecyclerView rv;
        LabelSelectionAdapter rvAdapter;
        TextView msgNoPics;
        TextView msgMorePics;
        private string _iconTitle;
        /// <summary>
        /// The buttons and the message container are static so that FabVisibilityListener, a nested
        /// class with no reference to the fragment, can reach them. OnViewCreated assigns them, so
        /// they point at the views of the fragment that last created its view.
        /// </summary>
        private static FloatingActionButton fabCamera;
        private static FloatingActionButton fabAddFile;
        private static FloatingActionButton fabViewPhoto;
        private static View msgFabContainer;

        /// <summary>
        /// True while the smaller option buttons are open. It is shared by all instances, read by
        /// FabVisibilityListener, reset by the constructor and saved in the state bundle.
        /// </summary>
        public static bool FabOptionsShowing;
        private bool _editState;
        bool _showingIssuesFragment;

        public AddListingGetPhotosFragment()
        {
            _editState = false;
            FabOptionsShowing = false;
            _showingIssuesFragment = false;
        }

        protected override void SaveState(Bundle b)
        {
            Diagnostics2.Log(GetType().Name);

            if (b != null)
            {
                // The pieces of state restored by InitState: edit mode, whether the options are
                // open, and the action bar title.
                b.PutBoolean(EditingModeKey, _editState);
                b.PutBoolean("faboptionsshowing", FabOptionsShowing);
                b.PutString("title", _iconTitle);
            }
        }

        protected override void InitState(Bundle b)
        {
            Diagnostics2.Log(GetType().Name);

            if (b != null)
            {
                // Missing keys read back as false and null, so Arguments without these entries
                // start outside edit mode with the options closed.
                _editState = b.GetBoolean("editingmode");
                FabOptionsShowing = b.GetBoolean("faboptionsshowing");
                _iconTitle = b.GetString("title");
            }
        }

        public override void OnPause()
        {
            base.OnPause();

            //refresh the list view
            if (_showingIssuesFragment)
            {
                SendModelRefreshBroadcast();
                // Reset so that later pauses send nothing until the flag is set again.
                _showingIssuesFragment = false;
            }

        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Needed for OnCreateOptionsMenu to be called, which supplies the actions on the
            // selected photo.
            HasOptionsMenu = true;
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_addlisting_getphotos_v3, container, false);

        }
        public async override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            Diagnostics2.Log(GetType().Name);

            base.OnViewCreated(view, savedInstanceState);

            // Saved state takes precedence, so a re-created fragment keeps its edit mode and title
            // rather than going back to what the arguments held.
            InitState(savedInstanceState ?? Arguments);

            //photos list

            rv = view.FindViewById<RecyclerView>(Resource.Id.photoslistview);
            // The adapter gets the Model's own image list, so code that changes Model.Images must
            // then notify rvAdapter.
            rvAdapter = new LabelSelectionAdapter(this.Model.Images, true);
            rvAdapter.ItemClick += this.OnPhotosListItemClick_ListingPhotos;

            var mLayoutManager = new GridLayoutManager(Context, 3);

            rv.SetLayoutManager(mLayoutManager);
            rv.SetAdapter(rvAdapter);

            msgNoPics = view.FindViewById<TextView>(Resource.Id.msgNoPics);
            msgMorePics = view.FindViewById<TextView>(Resource.Id.msgMorePicsNeeded);
            // This runs before the photo limits below arrive, so the messages use the MaxPhotos
            // already on the Model until the next CheckNoPhotos call.
            CheckNoPhotos();

            // PAGE SETUP

            WizardContainer.ShowButtonBar(!this.Model.AllDone);
            // Once the Model is all done, the button bar, Next and Back are hidden.
            WizardContainer.ShowButton(WizardButton.Next, !this.Model.AllDone, true);
            WizardContainer.ShowButton(WizardButton.Back, !this.Model.AllDone, true);
            WizardContainer.ShowButton(WizardButton.Done, false, true);
            WizardContainer.ShowButton(WizardButton.Cancel, false, false);

            msgFabContainer = view.FindViewById(Resource.Id.msgFabContainer);

            fabCamera = view.FindViewById<FloatingActionButton>(Resource.Id.fabCamera);
            fabAddFile = view.FindViewById<FloatingActionButton>(Resource.Id.fabAddFile);
            fabViewPhoto = view.FindViewById<FloatingActionButton>(Resource.Id.fabViewPhoto);

            // A tap on the dimmed message area closes the options, the same as tapping the main
            // button again.
            msgFabContainer.Click += OnFABCLicked;

            fabCamera.Click += OnCameraActionButtonClick;
            fabAddFile.Click += OnAddFileActionButtonClick;
            fabViewPhoto.Click += OnMainFabButtonClicked;

            // The photo limits of the listing's category. If the limits request fails, the values
            // already on the Model stay in place.
            var sizingResult = await this.ClientFact.FetchPage(AuthorizationProvider.Get(Activity), 0, RealHostActivity).GetPhotoSpecs(this.Model.CategoryId, this.Model.SectionId);

            // Both an OK status and a body are required; otherwise MaxPhotos, MaxWidth and
            // MaxHeight keep their earlier values, which DownsizePhoto and CheckNoPhotos then use.
            if (sizingResult.Item1 == System.Net.HttpStatusCode.OK && sizingResult.Item2 != null)
            {
                this.Model.MaxPhotos = sizingResult.Item2.Max;
                this.Model.MaxWidth = sizingResult.Item2.MaxWidth;
                this.Model.MaxHeight = sizingResult.Item2.MaxHeight;
            }

            ((AppCompatActivity)Activity).SupportActionBar.Title = _iconTitle;

        }

        public override void OnAttach(Context context)
        {
            base.OnAttach(context);

            Diagnostics2.Log(GetType().Name);
        }

        void OnMainFabButtonClicked(object sender, EventArgs e)
        {
            // Toggles: the first tap opens the options, the next one closes them.
            ShowOrHideFABOptions(!FabOptionsShowing);
        }
        private void ShowOrHideFABOptions(bool showOrHide)
        {
            if (showOrHide)
            {
                FabOptionsShowing = true;
                // Views are made visible before animating so the fade and slide can be seen. On
                // closing, they are hidden only after the slide ends, by the listener.
                msgFabContainer.Visibility = ViewStates.Visible;
                fabAddFile.Visibility = ViewStates.Visible;
                fabCamera.Visibility = ViewStates.Visible;

                msgFabContainer.Animate().Alpha(1f);
                WizardContainer.BlurButtonBar(true);
                // The main button turns 135 degrees while open, and the two option buttons slide
                // up by different distances (standard_55 and standard_105) so they stack above it
                // without overlapping.
                fabViewPhoto.Animate().Rotation(135f);
                fabAddFile.Animate().TranslationY(-Resources.GetDimension(Resource.Dimension.standard_55));
                fabCamera.Animate().TranslationY(-Resources.GetDimension(Resource.Dimension.standard_105));
            }
            else
            {
                msgFabContainer.Animate().Alpha(0f);
                WizardContainer.BlurButtonBar(false);
                fabViewPhoto.Animate().Rotation(0f);
                // The listener stays attached to fabAddFile's animator, so it also fires after
                // later opening slides. There FabOptionsShowing is true and it leaves the views
                // alone.
                fabAddFile.Animate().TranslationY(0f).SetListener(new FabVisibilityListener());
                fabCamera.Animate().TranslationY(0f);
                // Cleared at once rather than when the slide ends, so the listener sees false
                // unless the options are reopened first.
                FabOptionsShowing = false;
            }
        }

        private void OnPermissionRequestResult(object sender, PermissionRequestEventArgs e)
        {
            switch (e.RequestId)
            {
                // Request 1 is the camera permission asked for in OnCameraActionButtonClick. When
                // granted, the tap is repeated, which now passes the check and opens the camera.
                // When refused, the options are closed.
                case 1:
                    if (e.Result == PermissionResult.Granted)
                    {
                        OnCameraActionButtonClick(null, null);
                        return;
                    }
                    ShowOrHideFABOptions(false);
                    return;
                // Request 3 is the file-reading permission from OnAddFileActionButtonClick,
                // handled the same way. Any other id is ignored.
                case 3:
                    if (e.Result == PermissionResult.Granted)
                    {
                        OnAddFileActionButtonClick(null, null);
                        return;
                    }
                    ShowOrHideFABOptions(false);
                    return;
            }
        }

        public override void BackClicked()
        {
            // Edit mode and the selection are cleared before the page changes, so no photo stays
            // selected on return.
            SetEditState(false);

            IWizardContainer container = WizardContainer;

            if (container == null)
            {
                return;
            }

            container.PrevClicked();
        }

        public override void NextClicked()
        {
            SetEditState(false);

            IWizardContainer container = WizardContainer;

            if (container == null)
            {
                return;
            }

            container.NextClicked();
        }

        public override void DoneClicked()
        {
            // Reports success to whatever started the host activity and closes it.
            Activity.SetResult(Android.App.Result.Ok);
            Activity.Finish();
        }

        public override bool HasButtonBar()
        {
            return false;
        }

        private void ShowMessage(string message)
        {
            ToastHelper.ShowToast(Activity, message);
        }

        async Task<Boolean> DownsizePhoto(String SourcePath, String TargetPath)
        {
            try
            {
                // Glide loads the picture scaled with fit-center into the MaxWidth by MaxHeight
                // box, which keeps its aspect ratio. For example, with a 1000 by 1000 box a 4000
                // by 3000 photo comes out 1000 by 750.
                Java.Lang.Object jsrc = await Glide
                .With(this.Context)
                .AsBitmap()
                .Load(SourcePath)
                .Apply(RequestOptions.OverrideOf(this.Model.MaxWidth, this.Model.MaxHeight))
                .Apply(RequestOptions.FitCenterTransform())
                .Submit().GetAsync();

                var bitmap = jsrc as Android.Graphics.Bitmap;

                // FileMode.Open fails if the target is missing, and FileAccess.Write overwrites
                // from the start of the file. The JPEG is written at quality 80.
                var m = new FileStream(TargetPath, FileMode.Open, System.IO.FileAccess.Write);
                bitmap.Compress(Android.Graphics.Bitmap.CompressFormat.Jpeg, 80, m);
                m.Close();
                m.Dispose();
            }
            catch
            {
                // Any failure, in loading, in the cast or in writing, turns into false. The caller
                // then shows a message and adds nothing.
                return false;
            }

            return true;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:
                    // Back on the action bar while a photo is selected only leaves edit mode and
                    // consumes the tap. Otherwise the base class handles it.
                    if (this._editState)
                    {
                        SetEditState(false);
                        return true;
                    }
                    break;
                case Resource.Id.action_rotateticon:
                    // Each photo action works on the first selected photo and does nothing when
                    // none is. The tap counts as handled either way.
                    int selected = this.CurrentlySelected();

                    if (selected >= 0)
                    {
                        // 90 turns one way and -90 the other, through ImageLib.Rotate.
                        SpinAndUploadPhoto(selected, 90);
                    }

                    return true;
                case Resource.Id.action_rotatedicon:
                    int selected2 = this.CurrentlySelected();

                    if (selected2 >= 0)
                    {
                        SpinAndUploadPhoto(selected2, -90);
                    }
                    return true;
                case Resource.Id.action_deleteicon:
                    int selected3 = this.CurrentlySelected();
                    
                    if (selected3 >= 0)
                    {
                        DeleteSelectedPhoto(selected3);
                    }

                    return true;
                case Resource.Id.action_markdeleteicon:
                    int selected4 = this.CurrentlySelected();

                    if (selected4 >= 0)
                    {
                        MarkForDelete(selected4);
                    }

                    return true;
            }
            
            return base.OnOptionsItemSelected(item);
        }

        public void CheckNoPhotos()
        {

            // With no photos, both messages are set and shown, and the method returns early.
            if (this.Model.Images.Count== 0)
            {
                msgNoPics.SetText(Resource.String.frag_walkthrough_getphotos_txt_nophotos);
                msgMorePics.Text = string.Format(this.GetString(Resource.String.frag_walkthrough_getphotos_txt_threepics), this.Model.MaxPhotos);
                msgNoPics.Visibility = ViewStates.Visible;
                msgMorePics.Visibility = ViewStates.Visible;
                return;
            }

            this.msgNoPics.Visibility = ViewStates.Gone;

            // Once the count reaches MaxPhotos the reminder is hidden. Below it, the reminder
            // gives the difference: with MaxPhotos 5 and 3 photos it asks for 2 "pictures", and
            // with 4 photos for 1 "picture".
            if (this.Model.Images.Count >= (this.Model.MaxPhotos))
            {
                this.msgMorePics.Visibility = ViewStates.Gone;
                return;
            }

            var needed = this.Model.MaxPhotos - this.Model.Images.Count;

            var pic = needed > 1 ? "pictures" : "picture";

            this.msgMorePics.Text = string.Format("Please select {0} more {1} to complete this listing", needed, pic);
            this.msgMorePics.Visibility = ViewStates.Visible;

        }

        /// <summary>
        /// Tells the listing's receivers, through the local broadcast manager so only receivers
        /// inside this app get it, that its photos changed.
        /// </summary>
        private void SendModelRefreshBroadcast()
        {
            Intent i = new Intent(Constants.RESPOND_FILTER);
            // The listing's PKID lets receivers tell which listing changed.
            i.PutExtra(BroadcastIntents.ListingIdExtra, this.Model.PKID);
            LocalBroadcastManager.GetInstance(this.Context).SendBroadcast(i);
        }

        private void OnFABCLicked(object sender, EventArgs e)
        {
            ShowOrHideFABOptions(false);
        }

        /// <summary>
        /// The file the camera app writes the photo it takes into.
        /// </summary>
        string cameraPhotoPath;

        /// <summary>
        /// A tap on a photo selects it, alone, for the menu's actions.
        /// </summary>
        void OnPhotosListItemClick_ListingPhotos(object sender, RVClickEventArgs e)
        {
            // Clearing first keeps the selection to a single photo, which is what
            // CurrentlySelected relies on.
            rvAdapter.ClearSelection();
            rvAdapter.SelectItem(e.Position);
            SetEditState(true);
        }

        /// <summary>
        /// Opens the camera app once the app may use the camera; until then the user is told why it
        /// is needed, and the answer comes back to OnPermissionRequestResult (request 1).
        /// </summary>
        void OnCameraActionButtonClick(object sender, EventArgs e)
        {
            if (RealHostActivity.VerifyPermission(Android.Manifest.Permission.Camera, 1, GetString(Resource.String.addlisting_photos_permission_title), GetString(Resource.String.addlisting_photos_camera_permission), OnPermissionRequestResult) != PermissionResult.Granted)
            {
                return;
            }

            ShowOrHideFABOptions(false);
            // A new GUID name for each shot keeps a new photo from overwriting an earlier one. The
            // path is stored so that OnActivityResult knows where to read from, since the camera
            // result is read from that path.
            var file = new Java.IO.File(Context.CacheDir, Guid.NewGuid().ToString("N") + ".jpg");
            cameraPhotoPath = file.AbsolutePath;
            var intent = new Intent(MediaStore.ActionImageCapture);
            // With ExtraOutput set, the camera app writes the full photo into the file, and
            // OnActivityResult reads it from cameraPhotoPath rather than from the returned intent.
            intent.PutExtra(MediaStore.ExtraOutput, Android.Net.Uri.FromFile(file));
            StartActivityForResult(intent, CameraRequest);
        }

        /// <summary>
        /// Lets the user pick a picture once the app may read the device's files; the answer to the
        /// request comes back to OnPermissionRequestResult (request 3).
        /// </summary>
        void OnAddFileActionButtonClick(object sender, EventArgs e)
        {
            if (RealHostActivity.VerifyPermission(Android.Manifest.Permission.ReadExternalStorage, 3, GetString(Resource.String.addlisting_photos_permission_title), GetString(Resource.String.addlisting_photos_files_permission), OnPermissionRequestResult) != PermissionResult.Granted)
            {
                return;
            }

            ShowOrHideFABOptions(false);
            var intent = new Intent(Intent.ActionGetContent);
            // Any image type may be picked. The chosen item comes back as a URI in the result
            // intent's Data.
            intent.SetType("image/*");
            StartActivityForResult(intent, SelectPhotoRequest);
        }

        /// <summary>
        /// A photo taken or picked is fitted to the listing's photo size, into a file of its own,
        /// and joins the listing's photos.
        /// </summary>
        public override async void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // The camera result is read from the stored path and a picked file from the returned
            // URI. Any other request code gives null and is ignored, as is a cancelled result.
            string source = requestCode == CameraRequest ? cameraPhotoPath : requestCode == SelectPhotoRequest ? data?.Data?.ToString() : null;
            if (resultCode != (int)Android.App.Result.Ok || source == null)
            {
                return;
            }

            // DownsizePhoto writes into a file that exists.
            string target = Path.Combine(Context.CacheDir.AbsolutePath, Guid.NewGuid().ToString("N") + ".jpg");
            File.Create(target).Dispose();
            if (!await DownsizePhoto(source, target))
            {
                ShowMessage(GetString(Resource.String.addlisting_photo_failed));
                return;
            }

            // Appended at the end, so the inserted position is Count - 1, and the messages are
            // then recounted.
            this.Model.Images.Add(new ImageDataModel { path = target });
            rvAdapter.NotifyItemInserted(this.Model.Images.Count - 1);
            CheckNoPhotos();
        }

        /// <summary>
        /// Leaving edit mode clears the selection.
        /// </summary>
        void SetEditState(bool editing)
        {
            _editState = editing;
            if (!editing)
            {
                // rvAdapter is only set in OnViewCreated, so the null check lets this run before
                // then.
                rvAdapter?.ClearSelection();
            }
        }

        /// <summary>
        /// The selected photo's index, -1 when none is.
        /// </summary>
        int CurrentlySelected()
        {
            // FindIndex returns the first photo whose selected flag is set.
            return this.Model.Images.FindIndex(photo => photo.selected);
        }

        /// <summary>
        /// Turns a photo by the degrees given. A photo on the device is turned in its file; one on
        /// the server is turned and sent again as the listing's photo data.
        /// </summary>
        async void SpinAndUploadPhoto(int index, int degrees)
        {
            var photo = this.Model.Images[index];
            // A photo already on the server is loaded from its URL, and one on the device from its
            // path.
            var source = await Glide.With(this.Context).AsBitmap().Load(photo.onserver ? photo.url : photo.path).Submit().GetAsync();
            var turned = ImageLib.Rotate((Android.Graphics.Bitmap)source, degrees);

            if (!photo.onserver)
            {
                // FileMode.Create replaces the old file, so the photo stays at the same path and
                // the list entry needs no change.
                using (var file = new FileStream(photo.path, FileMode.Create, System.IO.FileAccess.Write))
                {
                    turned.Compress(Android.Graphics.Bitmap.CompressFormat.Jpeg, 80, file);
                }
            }
            else
            {
                var data = new MemoryStream();
                turned.Compress(Android.Graphics.Bitmap.CompressFormat.Jpeg, 80, data);
                // The turned JPEG is sent from memory. On success, the photo takes the large image
                // URL from the reply, so the grid then loads the new picture.
                var (status, uploaded) = await this.ClientFact.FetchPage(AuthorizationProvider.Get(Activity), 0, RealHostActivity).UploadPhotoData(this.Model.PKID, data.ToArray(), "image/jpeg", null, null);
                if (status != System.Net.HttpStatusCode.OK || uploaded == null)
                {
                    // On failure the method returns before notifying, so the grid and the
                    // listing's receivers are left as they were.
                    ShowMessage(GetString(Resource.String.addlisting_photo_failed));
                    return;
                }
                photo.url = uploaded.largeimageurl;
            }

            rvAdapter.NotifyItemChanged(index);
            SendModelRefreshBroadcast();
        }

        /// <summary>
        /// Takes a photo off the listing and deletes its file from the device.
        /// </summary>
        void DeleteSelectedPhoto(int index)
        {
            // The entry is read before RemoveItem so that its path is still available for the file
            // deletion.
            var photo = this.Model.Images[index];
            rvAdapter.RemoveItem(index);
            // Only files on the device are deleted; a server photo has no local file to remove.
            if (!photo.onserver && photo.path != null)
            {
                File.Delete(photo.path);
            }
            CheckNoPhotos();
        }

        /// <summary>
        /// Takes a photo that is on the server off the listing: the server drops it when the listing
        /// is saved without it.
        /// </summary>
        void MarkForDelete(int index)
        {
            rvAdapter.RemoveItem(index);
            CheckNoPhotos();
        }

        /// <summary>
        /// The actions on the selected photo: turn it either way, delete it, take it off the listing.
        /// </summary>
        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            // The menu is inflated on every call, and the actions check for a selection themselves
            // when tapped.
            inflater.Inflate(Resource.Menu.addlisting_photos_menu, menu);
            base.OnCreateOptionsMenu(menu, inflater);
        }
    }
}
