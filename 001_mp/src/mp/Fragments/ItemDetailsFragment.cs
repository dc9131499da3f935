/*
 * Shows one listing's details in a fragment. NewInstance packs the listing id and an optional
 * preloaded title and image URL into the arguments. OnViewCreated binds the views and shows those
 * preloaded values; once a token is acquired, the full listing is fetched through the view model
 * and RefreshItem fills the views. Images sit in a horizontal RecyclerView whose adapter is shared
 * between the single preloaded image and the full list, and a scroll listener keeps the counter
 * and the view model's PhotoIndex in step. Buttons and menu items start chat, call, edit,
 * checkout, gallery, premium and delete flows, and OnActivityResult reloads the listing or the
 * rights by request code. Watch state is kept in the view model and the device's local cache, and
 * on the server for a signed-in user.
 */
using Android.OS;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.LocalBroadcastManager.Content;
using Android.Content;
using RalmeMex;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.RecyclerView.Widget;
using Android.Content.Res;
using Android.Gms.Ads;
using mp.Adapters;
using mp.Core.ViewModels;
using mp.Libs;

namespace mp.Fragments
{
    [FragmentOptions(HasDefaultMenu = true)]
    public partial class ItemDetailsFragment : BaseFragment
    {
        /// <summary>
        /// Request codes given to StartActivityForResult and matched in OnActivityResult's switch,
        /// so each value must stay distinct.
        /// </summary>
        private const int EDIT = 1;
        private const int LOGIN = 2;
        private const int CHAT = 3;
        private const int PREMIUM = 4;
        private const int GALLERY = 5;
        private const int MANAGE_LISTINGS = 6;

        private const int ANDROID_SUBMENU_ID_LOGGEDIN = 1;
        private const int ANDROID_SUBMENU_ID_NOTLOGGEDIN = 2;
        private const int ANDROID_SUBMENU_ID_OTHERSLISTING = 3;
        private const int ANDROID_SUBMENU_ID_MYLISTING = 4;

        /// <summary>
        /// Banner ad view, found and given a fresh ad request each time the view is created.
        /// </summary>
        private AdView _mAdView;

        private TextView name, cat, desc;
        private ImageView nfImageView;
        private TextView nfImageTextView;
        private TextView price;
        private TextView loc;
        private TextView repost;
        private ImageView imageView1;
        private ImageView avatarView;
        private Button btnShare, seller, btnWatch, btnCall, btnMessage, btnEdit;
        private Button btnBuyNow;
        private AndroidX.RecyclerView.Widget.RecyclerView _secondaryRecyclerView;
        private LinearLayout messageContainer;
        private TableLayout extendedContainer;
        private TableLayout additionalMeetupDetailContainer;
        private LinearLayout deliveryContainer;
        private TextView deliveryDetailsLabel;
        private TextView imageCounter;
        /// <summary>
        /// Built either by ShowPreLoadedValues for the single preloaded image or by LoadImages.
        /// LoadImages reuses an existing instance, so the preloaded image stays in place while the
        /// rest are appended.
        /// </summary>
        private RVItemDetailsImagesAdapter _adapter;
        private TextView adViewCount;
        private ListingSection listingSection;
        private TextView membershipLabel;
        private ConstraintLayout metUpMethodContainer;

        /// <summary>
        /// Bundle keys written by NewInstance and read by LoadPreLoadedValues; renaming one side
        /// alone makes the value read back as its default.
        /// </summary>
        const string ARG_param_itemid = "itemid";
        const string ARG_param_preloaded = "preloaded";
        const string ARG_param_title = "title";
        const string ARG_param_preimageurl = "preimageurl";

        private const bool IsUserLoading = true;
        private bool navfavorite = false;

        /// <summary>
        /// The values travel in the fragment's Arguments bundle rather than in fields, so they are
        /// still there when the system re-creates the fragment.
        /// </summary>
        public static ItemDetailsFragment NewInstance(long itemid, bool preloaded = false, string pretitle = "", string preimageurl = "")
        {
            ItemDetailsFragment fragment = new ItemDetailsFragment();
            Bundle args = new Bundle();
            args.PutLong(ARG_param_itemid, itemid);
            args.PutBoolean(ARG_param_preloaded, preloaded);
            args.PutString(ARG_param_title, pretitle);
            args.PutString(ARG_param_preimageurl, preimageurl);
            fragment.Arguments = args;
            return fragment;
        }

        void LoadPreLoadedValues(Bundle bundle)
        {
            // Null only when the fragment was made without NewInstance; the view model then keeps
            // its defaults.
            if (bundle != null)
            {
                // The keys are the ones NewInstance writes. If a key is absent, ItemID becomes -1
                // and PreLoaded becomes false.
                viewModel.ItemID = bundle.GetLong(ARG_param_itemid, -1);
                viewModel.PreLoaded = bundle.GetBoolean(ARG_param_preloaded, false);
                viewModel.PreTitle = bundle.GetString(ARG_param_title);
                viewModel.PreImageUrl = bundle.GetString(ARG_param_preimageurl);
                // ShowPreLoadedValues sets this to true only when it installs the single preloaded
                // image, and LoadImages reads it to decide between appending and replacing.
                viewModel.PreLoadedState = false;
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // attachToRoot is false because the fragment manager adds the returned view to the
            // container itself.
            var view = inflater.Inflate(Resource.Layout.ItemDetailsLayout, container, false);

            // Runs on every view creation, before the banner's ad request is built and loaded.
            MobileAds.Initialize(Context);
            _mAdView = view.FindViewById<AdView>(Resource.Id.banner);
            var adRequest = new AdRequest.Builder().Build();
            _mAdView.LoadAd(adRequest);

            listingSection = new ListingSection(Context, true, false);

            return view;
        }

        /// <summary>
        /// Turning the device to landscape opens the gallery in full-screen mode when the listing
        /// has images. After the user opens the gallery with ShowFullScreenGallery(false),
        /// ManuallyInvokedGallery is true, so the next configuration change only clears the flag
        /// and does not open a second gallery.
        /// </summary>
        public override void OnConfigurationChanged(Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
            if (!viewModel.ManuallyInvokedGallery)
            {
                if (newConfig.Orientation == Android.Content.Res.Orientation.Landscape && viewModel.ItemDetails.ImageUrls.Length != 0)
                {
                    ShowFullScreenGallery(true);
                    return;
                }
            }
            else
            {
                viewModel.ManuallyInvokedGallery = false;
            }

        }

        public override void OnResume()
        {
            base.OnResume();
            // Cleared on return, so a later rotation can open the full-screen gallery again.
            viewModel.ManuallyInvokedGallery = false;
        }

        private void ShowPreLoadedValues()
        {
            // Nothing is shown ahead of the full load unless the caller of NewInstance passed
            // preloaded = true.
            if (viewModel.PreLoaded)
            {
                if (viewModel.PreTitle.Length > 0)
                {
                    name.Text = viewModel.PreTitle;
                }

                if (viewModel.PreImageUrl.Length > 0)
                {
                    _secondaryRecyclerView.Visibility = ViewStates.Visible;
                    _adapter = new RVItemDetailsImagesAdapter(Resource.Layout.ItemDetailsImageLayout, false, null);
                    _adapter.SetData(new List<string>(new string[] { viewModel.PreImageUrl }), false);
                    _adapter.ItemClick += OnImageClick;
                    _secondaryRecyclerView.SetAdapter(_adapter);
                    // Tells LoadImages that the adapter holds exactly this one image, so the
                    // remaining images are appended after it.
                    viewModel.PreLoadedState = true;
                    return;
                }

                // Reached when there is a preloaded title or nothing, but no image URL: the
                // placeholder replaces the image list.
                ShowNoImage(true);
            }
        }

        void itemDetailsButtonShare_Click(object sender, System.EventArgs e)
        {
            // The action, the type and the extra keys all come from StringLookup; the listing's
            // Url is sent as one extra, and a chooser lets the user pick the target app.
            Intent intent = new Intent(StringLookup.GetString(5997));
            intent.SetType(StringLookup.GetString(5954));
            intent.PutExtra(StringLookup.GetString(5975), StringLookup.GetString(6058));
            intent.PutExtra(StringLookup.GetString(6076), viewModel.ItemDetails.Url);
            StartActivity(Intent.CreateChooser(intent, StringLookup.GetString(6034)));
        }

        void UserView_Click(object sender, EventArgs e)
        {
            // Opens ButtonActionDetails for the listing's seller.
            Intent intent = ButtonActionDetails.NewInstance(this.Activity, viewModel.ItemDetails.Seller);
            StartActivity(intent);
        }

        async void btnWatch_Click(object sender, EventArgs e)
        {
            await ToggleWatch();
        }

        void btnMessage_Click(object sender, EventArgs e)
        {
            // An agent's listing opens chat keyed only by the listing id, with -1 for both the
            // thread and the user.
            if (viewModel.ItemDetails != null && DisplayAsAgent(viewModel.ItemDetails.SectionId))
            {
                StartChatActivity(-1L, viewModel.ItemID, -1L, false);
                return;
            }

            // With exactly one contact, the chat LoadRightsAndUserInfo found (an id > 0) is
            // reused. Otherwise a new chat starts with that contact's user, and loadLastThread is
            // true.
            if (viewModel.ItemDetails.Contacts.Length == 1)
            {
                if (viewModel.ExistingThreadID > 0L)
                {
                    StartChatActivity(viewModel.ExistingThreadID, -1L, -1L, false);
                    return;
                }

                long id = viewModel.ItemDetails.Contacts[0].User.UserId;
                StartChatActivity(-1L, viewModel.ItemID, id, true);
                return;
            }

            // Zero or several contacts: the user picks one from a dialog, which is empty when
            // there are zero.
            StartPresentationShare(false);
        }

        /// <summary>
        /// Callers pass -1L for any id they don't have. ReorderToFront brings an existing chat
        /// activity instance forward instead of stacking a new one, and the CHAT result reloads
        /// rights and user info so a newly started thread is picked up.
        /// </summary>
        void StartChatActivity(long threadid, long adid, long userid, bool loadLastThread)
        {
            Intent intent = mp.ChatActivity.NewInstance(this.Activity, threadid, adid, userid, loadLastThread, false);
            intent.SetFlags(ActivityFlags.ReorderToFront);
            StartActivityForResult(intent, CHAT);

        }

        void btnEdit_Click(object sender, EventArgs e)
        {
            // Opens the same activity as the menu's edit item, but under MANAGE_LISTINGS rather
            // than EDIT.
            Intent intent = mp.UserItemsActivity.NewInstance(this.Activity, viewModel.ItemID, -1L);
            StartActivityForResult(intent, MANAGE_LISTINGS);
        }

        /// <summary>
        /// A listing that can be bought goes to its checkout.
        /// </summary>
        void btnBuyNow_Click(object sender, EventArgs e)
        {
            // Started without a result, so the details are not reloaded when the user comes back
            // from checkout.
            StartActivity(CheckoutActivity.NewIntent(this.Activity, viewModel.ItemID));
        }

        /// <summary>
        /// Contacts that have phone numbers come first: several open a contact picker, and one goes
        /// straight to its numbers. Otherwise the listing's own Telephones list is used, or its
        /// single Telephone when that list is null or empty. Example: contact A has two numbers and
        /// contact B has none, so only A passes the filter and ShowPhoneNumbers lets the user pick
        /// one of A's two numbers.
        /// </summary>
        void btnCall_Click(object sender, EventArgs e)
        {
            var selectedItem = viewModel.ItemDetails;

            if (selectedItem.Contacts != null)
            {
                var _users = selectedItem.Contacts.Where(contact => contact.Telephones.Length != 0).ToList();

                if (_users.Count > 1)
                {
                    StartPresentationShare(true);
                    return;
                }

                if (_users.Count == 1)
                {
                    ShowPhoneNumbers(_users[0].Telephones);
                    return;
                }
            }

            if (selectedItem.Telephones == null || selectedItem.Telephones.Length == 0)
            {
                // The single Telephone string is dialled only when the Telephones list gives
                // nothing.
                if (selectedItem.Telephone.Length > 0)
                {
                    CallPhoneNumber(selectedItem.Telephone);
                    return;
                }
            }

            // With no qualifying contacts and no single Telephone, the listing's own number list
            // is shown; when it is empty too, the tap does nothing.
            if (selectedItem.Telephones != null && selectedItem.Telephones.Length != 0)
            {
                ShowPhoneNumbers(selectedItem.Telephones);
            }
        }

        /// <summary>
        /// Skipped when the view model already says "watching" or when offline. Otherwise the local
        /// watch store is read on the UI thread, and IsWatching becomes true when any stored entry
        /// has this listing's id. The button text is updated later, by RefreshItem's
        /// UpdateWatchButton.
        /// </summary>
        private void CheckWatching()
        {
            if (!viewModel.IsWatching && IsOnline)
            {
                base.Activity.RunOnUiThread(() =>
                {
                    LocalCache.WatchStore store = LocalCache.LoadWatches();
                    viewModel.IsWatching = store.Watches.Count(entry => entry.WatchId == viewModel.ItemID) > 0;
                });
            }
        }

        /// <summary>
        /// When the screen was preloaded, the adapter already shows the first image, and only the
        /// rest are added. Example: with 4 URLs, Skip(1) adds 3 and NotifyItemRangeChanged(1, 3)
        /// redraws them. A listing with a single image leaves PreLoadedState true and the adapter
        /// as it is. Without preloading, the whole list is set.
        /// </summary>
        private void LoadImages()
        {
            var selectedItem = viewModel.ItemDetails;

            if (selectedItem.ImageUrls.Length != 0)
            {
                ShowNoImage(false);

                if (_adapter == null)
                {
                    _adapter = new RVItemDetailsImagesAdapter(Resource.Layout.ItemDetailsImageLayout, false, null);
                }

                if (viewModel.PreLoadedState)
                {
                    if (_adapter.ItemCount == 1 && selectedItem.ImageUrls.Length > 1)
                    {
                        _adapter.AddData(selectedItem.ImageUrls.Skip(1).ToList(), true);
                        _adapter.NotifyItemRangeChanged(1, selectedItem.ImageUrls.Count() - 1);
                        viewModel.PreLoadedState = false;
                    }
                }
                else
                {
                    // The full image list replaces the adapter contents. A reused adapter keeps
                    // its one ItemClick handler.
                    _adapter.SetData(selectedItem.ImageUrls.ToList(), false);
                    _adapter.ItemClick -= OnImageClick;
                    _adapter.ItemClick += OnImageClick;
                    _secondaryRecyclerView.SetAdapter(_adapter);
                    viewModel.PreLoadedState = false;
                }

                // Restores the saved position, for example after RefreshItem(false, false) reloads
                // the listing; 0 leaves the list at its start.
                if (viewModel.PhotoIndex > 0)
                {
                    _secondaryRecyclerView.ScrollToPosition(viewModel.PhotoIndex);
                }
            }
            else
            {
                ShowNoImage(true);
            }

            // Besides the text, this rewrites PhotoIndex from the first visible position.
            UpdateImageCounter();
        }

        /// <summary>
        /// The image list and the "no image" view and text are shown as exact alternatives.
        /// </summary>
        private void ShowNoImage(bool noImage)
        {
            if (noImage)
            {
                _secondaryRecyclerView.Visibility = ViewStates.Gone;
                nfImageView.Visibility = ViewStates.Visible;
                nfImageTextView.Visibility = ViewStates.Visible;
                return;
            }

            nfImageView.Visibility = ViewStates.Gone;
            nfImageTextView.Visibility = ViewStates.Gone;
            _secondaryRecyclerView.Visibility = ViewStates.Visible;
        }

        void OnImageClick(object sender, RVItemDetailsImagesAdapterClickEventArgs e)
        {
            ShowFullScreenGallery(false);
        }

        void ShowFullScreenGallery(bool fullScreen)
        {
            // Records a user-opened gallery, so the configuration change that may follow does not
            // open another one from OnConfigurationChanged.
            viewModel.ManuallyInvokedGallery = !fullScreen;
            var itemPhotoIndex = GetRecycleViewPostion();
            // Starts at the first visible image; the GALLERY result brings back the index where
            // the user ended.
            Intent intent = EditPostGalleryActivity.NewInstance(Context, viewModel.ItemDetails.ImageUrls.ToList(), itemPhotoIndex, fullScreen);
            StartActivityForResult(intent, GALLERY);
        }

        private int GetRecycleViewPostion()
        {
            // The cast relies on the horizontal LinearLayoutManager set in OnViewCreated.
            // FindFirstVisibleItemPosition returns RecyclerView.NoPosition (-1) when no item is
            // laid out.
            var layoutManager = (LinearLayoutManager)_secondaryRecyclerView.GetLayoutManager();
            var firstVisibleItemPosition = layoutManager.FindFirstVisibleItemPosition();
            return firstVisibleItemPosition;

        }

        /// <summary>
        /// Runs on every scroll event through ImagesScrollListener. Example: the first visible item
        /// is position 2 of 5, so the counter reads "3/5". The counter is hidden for a single image
        /// and when there are no images or no adapter.
        /// </summary>
        private void UpdateImageCounter()
        {
            viewModel.PhotoIndex = GetRecycleViewPostion();
            if (viewModel.ItemDetails.ImageUrls.Length != 0 && _adapter != null)
            {
                this.imageCounter.SetVisibleOrGone(_adapter.ItemCount > 1);

                this.imageCounter.Text = string.Format("{0}/{1}", viewModel.PhotoIndex + 1, _adapter.ItemCount);
                return;
            }

            this.imageCounter.Visibility = ViewStates.Gone;
        }

        private void ResetCallButton()
        {
            // Puts back the default call label and re-enables the button.
            btnCall.Text = StringLookup.GetString(5848);
            btnCall.Enabled = true;
        }

        private void UpdateWatchButton()
        {
            // The label follows IsWatching, so it must run again after any change to that flag.
            btnWatch.Text = viewModel.IsWatching ? StringLookup.GetString(6430) : StringLookup.GetString(6420);
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            // Agent listings get the others-listing menu, and every other case, including before
            // the listing has loaded, gets the my-listing menu. RefreshItem calls
            // InvalidateOptionsMenu so that this runs again once the details are in.
            menu.Clear();

            if (viewModel.ItemDetails != null && DisplayAsAgent(viewModel.ItemDetails.SectionId))
            {
                inflater.Inflate(Resource.Menu.listview_item_others_listing_menu, menu);
                return;
            }

            inflater.Inflate(Resource.Menu.listview_item_my_listing_menu, menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.edit:
                    StartEditActivity();
                    break;
                case Resource.Id.deletemylisting:
                    StartDeleteActivity();
                    break;
                case Resource.Id.ItemDetailsPhotosActivity:
                    StartPhotosActivity();
                    break;
                case Resource.Id.ExtraDetailsPremiumActivity:
                    StartPremiumActivity();
                    break;
            }
            // The base handler runs for every item, including the ones handled above, and its
            // result is returned.
            return base.OnOptionsItemSelected(item);
        }

        public void StartPremiumActivity()
        {
            // A successful result under PREMIUM reloads the listing in OnActivityResult.
            Intent intent = ExtraDetailsPremiumActivity.NewInstance(Context, viewModel.ItemDetails.SectionId, viewModel.ItemID);
            StartActivityForResult(intent, PREMIUM);
        }

        async Task DeleteItem()
        {
            var context = GetBaseActivity();
            // Offline, no request is made and the screen stays as it is.
            if (!IsOnline)
            {
                return;
            }
            MarketplaceClient clientServices = ClientFact.FetchPage(AuthorizationProvider.Get(context), 4, context, ClientSettings.Get(context));
            // Only a 200 status while still online broadcasts the deletion and closes the host
            // activity; any other status leaves the screen open.
            if (await clientServices.DeleteListing(viewModel.ItemID) == HttpStatusCode.OK && IsOnline)
            {
                NavigateToUser(BroadcastIntents.ItemDeletedAction);
                Activity.Finish();
            }

        }

        /// <summary>
        /// Sends a local broadcast whose action is the given string, with the listing id as an
        /// extra; nothing is sent when offline.
        /// </summary>
        private void NavigateToUser(string Str)
        {
            if (!IsOnline)
            {
                return;
            }
            Intent Intent = new Intent(Str);

            Intent.PutExtra(BroadcastIntents.ListingIdExtra, viewModel.ItemID);
            LocalBroadcastManager.GetInstance(Context).SendBroadcast(Intent);
        }

        /// <summary>
        /// As an async void override, the awaited reloads finish after this method has already
        /// returned to Android.
        /// </summary>
        public override async void OnActivityResult(int requestCode, int resultCode, Android.Content.Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            switch (requestCode)
            {
                case EDIT:
                    // -1 is Android's RESULT_OK; a cancelled edit leaves the shown details
                    // unchanged.
                    if (resultCode != -1)
                        break;

                    if (await LoadItemDetails())
                    {
                        RefreshItem(false, false);
                        // The toast appears only after the reload succeeds.
                        ToastHelper.ShowToast(Activity, StringLookup.GetString(6600));
                    }

                    break; //EDIT

                case LOGIN:
                    // Rights and user info depend on who is signed in, so they are fetched again;
                    // the current photo position is kept.
                    if (await LoadItemDetails())
                        RefreshItem(true, false);

                    break; //LOGIN

                case CHAT:
                    // Only rights and user info are refreshed, so a thread started in chat becomes
                    // ExistingThreadID for the next message tap.
                    await LoadRightsAndUserInfo();

                    break; //CHAT

                case PREMIUM:
                    if (resultCode != -1)
                        break;

                    if (await LoadItemDetails())
                        RefreshItem(false, false);

                    break; //PREMIUM

                case GALLERY:
                    // data is null when the gallery returned no intent; the list then keeps its
                    // position.
                    if (data != null)
                    {
                        var photoindex = 0;
                        EditPostGalleryActivity.GetEditDetailsFromIntent(data, ref photoindex);
                        viewModel.PhotoIndex = photoindex;
                        _secondaryRecyclerView.ScrollToPosition(viewModel.PhotoIndex);
                    }

                    break; // GALLERY
            }

        }

        /// <summary>
        /// Holds a reference to the fragment and recomputes the image counter after every scroll
        /// callback; OnViewCreated registers one listener per created view.
        /// </summary>
        private class ImagesScrollListener : AndroidX.RecyclerView.Widget.RecyclerView.OnScrollListener
        {
            public ItemDetailsFragment fragment;

            public ImagesScrollListener(ItemDetailsFragment fragment)
            {
                this.fragment = fragment;
            }

            public override void OnScrolled(AndroidX.RecyclerView.Widget.RecyclerView recyclerView, int dx, int dy)
            {
                base.OnScrolled(recyclerView, dx, dy);
                fragment.UpdateImageCounter();
            }
        }

        /// <summary>
        /// The state shared by all methods lives here: ids, preloaded values, loaded details,
        /// rights, user info, watch flag, thread id, photo index and the gallery flag.
        /// </summary>
        private ItemDetailsViewModel viewModel = new ItemDetailsViewModel();

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            // The views are looked up before LoadPreLoadedValues and ShowPreLoadedValues run,
            // because both write into them.
            base.OnViewCreated(view, savedInstanceState);

            name = view.FindViewById<TextView>(Resource.Id.name);
            cat = view.FindViewById<TextView>(Resource.Id.cat);
            desc = view.FindViewById<TextView>(Resource.Id.desc);
            price = view.FindViewById<TextView>(Resource.Id.price);
            nfImageView = view.FindViewById<ImageView>(Resource.Id.nfImageView);
            nfImageTextView = view.FindViewById<TextView>(Resource.Id.nfImageTextView);
            imageCounter = view.FindViewById<TextView>(Resource.Id.imageCounter);
            btnShare = view.FindViewById<Button>(Resource.Id.btnShare);
            seller = view.FindViewById<Button>(Resource.Id.seller);
            btnWatch = view.FindViewById<Button>(Resource.Id.btnWatch);
            btnCall = view.FindViewById<Button>(Resource.Id.btnCall);
            btnMessage = view.FindViewById<Button>(Resource.Id.btnMessage);
            btnEdit = view.FindViewById<Button>(Resource.Id.btnEdit);
            btnBuyNow = view.FindViewById<Button>(Resource.Id.btnBuyNow);
            _secondaryRecyclerView = view.FindViewById<AndroidX.RecyclerView.Widget.RecyclerView>(Resource.Id.images);
            // Horizontal, non-reversed layout; GetRecycleViewPostion casts to this manager type.
            _secondaryRecyclerView.SetLayoutManager(new LinearLayoutManager(Context, LinearLayoutManager.Horizontal, false));
            _secondaryRecyclerView.AddOnScrollListener(new ImagesScrollListener(this));

            btnShare.Click += itemDetailsButtonShare_Click;
            seller.Click += UserView_Click;
            btnWatch.Click += btnWatch_Click;
            btnCall.Click += btnCall_Click;
            btnMessage.Click += btnMessage_Click;
            btnEdit.Click += btnEdit_Click;
            btnBuyNow.Click += btnBuyNow_Click;

            // Read on every view creation, which also resets PreLoadedState to false before
            // ShowPreLoadedValues decides it again.
            LoadPreLoadedValues(Arguments);
            ShowPreLoadedValues();
            CheckWatching();
        }

        /// <summary>
        /// The listing loads once the screen is up; then its rights and the user's watch and chat
        /// state follow.
        /// </summary>
        public override async void OnTokenAcquired()
        {
            // true, true: rights are fetched again, and PhotoIndex goes back to 0 so the list
            // starts at the first image.
            if (await LoadItemDetails())
                RefreshItem(true, true);
        }

        /// <summary>
        /// False when offline or when the server has no such listing (shown as a load error).
        /// </summary>
        async Task<bool> LoadItemDetails()
        {
            var host = GetBaseActivity();
            if (!IsOnline)
            {
                return false;
            }

            // The spinner is hidden in finally, whether the load succeeds, reports an ApiException
            // or throws anything else.
            host.ShowSpinner(true);
            try
            {
                // Fills viewModel.ItemDetails, which RefreshItem and the click handlers read
                // afterwards.
                await viewModel.LoadItem(viewModel.ItemID, host, ClientSettings.Get(host));
                // The home screen's recently viewed listings, the latest first.
                LocalCache.AddRecentListing(1, viewModel.ItemID, true);
                return true;
            }
            catch (ApiException e)
            {
                ShowLoadError(e.ErrorMessage);
                return false;
            }
            finally
            {
                host.ShowSpinner(false);
            }
        }

        /// <summary>
        /// Shows the loaded listing; with reloadUserInfo its rights and the user's state are fetched
        /// again, and with firstPhoto the gallery starts at the first photo.
        /// </summary>
        async void RefreshItem(bool reloadUserInfo, bool firstPhoto)
        {
            // Fields and images are filled first. Then rights are awaited, when asked for, before
            // the edit button, watch label and menu, since those read UserRights and IsWatching.
            var item = viewModel.ItemDetails;
            name.Text = item.Title;
            cat.Text = item.CategoryName;
            desc.Text = item.Description;
            price.Text = ServiceLocator.Formatter.FormatPriceValue(item.Price);
            btnBuyNow.SetVisibleOrGone(item.IsBuyNow);
            if (firstPhoto)
            {
                viewModel.PhotoIndex = 0;
            }
            LoadImages();
            ResetCallButton();
            // Whether the listing has any number is decided by the view model's HasTelephone.
            btnCall.SetVisibleOrGone(viewModel.HasTelephone());

            if (reloadUserInfo)
            {
                await LoadRightsAndUserInfo();
            }
            // Null rights, as when signed out or offline before any load, hide the edit button.
            btnEdit.SetVisibleOrGone(viewModel.UserRights != null && viewModel.UserRights.Edit);
            UpdateWatchButton();
            Activity.InvalidateOptionsMenu();
        }

        /// <summary>
        /// What the signed-in user may do with the listing, whether they watch it and the chat
        /// they already started about it.
        /// </summary>
        async Task LoadRightsAndUserInfo()
        {
            var host = GetBaseActivity();
            // Signed out or offline: rights, info and thread id keep whatever values they had.
            if (!IsOnline || !IsUserLoggedIn)
            {
                return;
            }

            // One client serves both requests. Each answer is a status and a body, and only a 200
            // with a body updates the view model, so a failed call keeps the earlier values.
            var client = ClientFact.FetchPage(AuthorizationProvider.Get(host), 0, host, ClientSettings.Get(host));
            var rights = await client.GetRights(viewModel.ItemID);
            if (rights.Item1 == HttpStatusCode.OK && rights.Item2 != null)
            {
                viewModel.UserRights = rights.Item2;
            }

            var info = await client.GetListingUserInfo(viewModel.ItemID);
            if (info.Item1 == HttpStatusCode.OK && info.Item2 != null)
            {
                viewModel.UserInfo = info.Item2;
                viewModel.IsWatching = info.Item2.IsWatching;
                // The first started thread's id, or -1 when there is none; for example threads 42
                // and 57 give 42. btnMessage_Click reuses it when it is above 0.
                viewModel.ExistingThreadID = info.Item2.StartedThreads.Select(t => t.ThreadID).DefaultIfEmpty(-1L).First();
            }
        }

        /// <summary>
        /// The watched screen, the drawer and the result lists hear of the new state at once; the
        /// device's watch list keeps it, and so does the server's for a signed-in user.
        /// </summary>
        async Task ToggleWatch()
        {
            // The flag, the local store and the label change before any network call, so the
            // button responds at once, even offline.
            viewModel.IsWatching = !viewModel.IsWatching;
            SetWatch(Context, viewModel.ItemID, viewModel.IsWatching);
            UpdateWatchButton();

            if (IsOnline && IsUserLoggedIn)
            {
                var host = GetBaseActivity();
                // The server gets the device's whole watch list, rebuilt after SetWatch changed
                // it, not just this listing.
                var watches = LocalCache.LoadWatches().Watches.Select(w => new WatchItem(w.WatchType, w.WatchId)).ToList();
                await ClientFact.FetchPage(AuthorizationProvider.Get(host), 0, host, ClientSettings.Get(host)).UpdateWatchItems(watches);
            }
        }

        /// <summary>
        /// A listing watched or not, from the details or a result row: the watched screen, the
        /// drawer and the result lists hear of it at once, and the device's watch list keeps it.
        /// </summary>
        internal static void SetWatch(Context context, long listingId, bool watching)
        {
            // The broadcast carries the listing id and the new watching flag; the local store is
            // changed afterwards.
            LocalBroadcastManager.GetInstance(context).SendBroadcast(BroadcastIntents.CreateIdFlagsIntent(listingId, watching, false));
            if (watching)
            {
                LocalCache.AddWatch(1, listingId);
            }
            else
            {
                LocalCache.RemoveWatch(1, listingId);
            }
        }

        /// <summary>
        /// A property listing (section 3, as in the search filters) that a company, an agent,
        /// posted is shown as the agent's.
        /// </summary>
        bool DisplayAsAgent(long sectionId)
        {
            // Without a company, or with a company id of 0 or below, the listing is shown as an
            // ordinary one.
            return sectionId == 3L && viewModel.ItemDetails.Company != null && viewModel.ItemDetails.Company.Id > 0;
        }

        /// <summary>
        /// The user picks one of the listing's contacts: to call their numbers or to message them.
        /// </summary>
        void StartPresentationShare(bool call)
        {
            // A null contact list becomes an empty array. e.Which indexes the same array that
            // produced the names, so the picked name and the contact always match.
            var contacts = viewModel.ItemDetails.Contacts ?? new ContactDetails[0];
            new AndroidX.AppCompat.App.AlertDialog.Builder(Activity)
                .SetItems(contacts.Select(c => c.FullName).ToArray(), (o, e) =>
                {
                    var contact = contacts[e.Which];
                    if (call)
                    {
                        ShowPhoneNumbers(contact.Telephones);
                    }
                    else
                    {
                        StartChatActivity(-1L, viewModel.ItemID, contact.User.UserId, true);
                    }
                })
                .Show();
        }

        /// <summary>
        /// One number is dialled at once; of several, the user picks one.
        /// </summary>
        void ShowPhoneNumbers(string[] numbers)
        {
            // With several numbers, the user picks one from a dialog; an empty array gives a
            // dialog with no items.
            if (numbers.Length == 1)
            {
                CallPhoneNumber(numbers[0]);
                return;
            }

            new AndroidX.AppCompat.App.AlertDialog.Builder(Activity)
                .SetItems(numbers, (o, e) => CallPhoneNumber(numbers[e.Which]))
                .Show();
        }

        void CallPhoneNumber(string number)
        {
            // ActionDial opens the dialer with the number filled in; the user still places the
            // call.
            StartActivity(new Intent(Intent.ActionDial, Android.Net.Uri.Parse("tel:" + number)));
        }

        void StartEditActivity()
        {
            Intent intent = mp.UserItemsActivity.NewInstance(this.Activity, viewModel.ItemID, -1L);
            // A successful EDIT result reloads the listing and shows a confirmation toast.
            StartActivityForResult(intent, EDIT);
        }

        /// <summary>
        /// The owner confirms before the listing is deleted.
        /// </summary>
        async void StartDeleteActivity()
        {
            // DeleteItem runs only when the user answers yes to the delete_listing_confirm
            // question.
            if (await Helpers.ShowDialogAsync(Activity, null, GetString(Resource.String.delete_listing_confirm), DialogType.YesNo))
            {
                await DeleteItem();
            }
        }

        void StartPhotosActivity()
        {
            // Behaves like tapping an image: not full screen, and it marks the gallery as
            // user-opened.
            ShowFullScreenGallery(false);
        }

    }



}
