/*
 * Runs the my-listings screen: a ViewPager2 of page fragments, plus header controls for switching
 * between all and expired listings, a delayed text filter, a sort popup and an edit mode for
 * selecting, relisting or deleting listings. All screen state lives in Model, a
 * MyListingsViewModel that is stored as JSON on save and restored in OnViewCreated before any view
 * is wired. Most actions change Model and then call UpdateModeUi to refresh the tabs, menu and
 * edit layout, or Reload to make the current page fragment fetch again with the current view mode,
 * sort and filter. OnTokenAcquired starts the network fetches for seller information, billing
 * information and the page list.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.CoordinatorLayout.Widget;
using AndroidX.RecyclerView.Widget;
using AndroidX.ViewPager2.Widget;
using Google.Android.Material.AppBar;
using Google.Android.Material.Tabs;
using mp.Libs;
using RalmeMex;
using mp.Core.ViewModels;
using Newtonsoft.Json;

namespace mp.Fragments
{
	[FragmentOptions(HasDefaultMenu = true)]
    public partial class MyListingsFragment : BaseFragment
    {
        /// <summary>
        /// Creates the fragment with the Model defaults, so it opens on whatever view mode
        /// MyListingsViewModel starts with.
        /// </summary>
        public static MyListingsFragment NewInstance()
        {
	        return new MyListingsFragment();
        }

        /// <summary>
        /// Sets the view mode on the new Model before any view exists; OnViewCreated keeps it
        /// unless a saved state replaces Model.
        /// </summary>
        public static MyListingsFragment NewInstance(bool StartInExpiredMode)
        {
	        var fragment = new MyListingsFragment();
	        if (StartInExpiredMode)
		        fragment.Model.CurrentViewMode = MyListingsViewMode.ShowExpired;
	        return fragment;
        }

        /// <summary>
        /// Bundle key under which SaveState writes the JSON of Model and RestoreState reads it
        /// back, so both methods must use this same key.
        /// </summary>
        private const string app = "viewmodel";
        private ViewPager2 viewPager;
        private Button tabManageButton;
        private Button tabPastListingsButton;
        private Button extraButton;
        private Button editFinishButton;
        private Button editCancelButton;
        private Button relistButton;
        private CheckBox selectAllCheckBox;
        private LinearLayout editButtonsLayout;
        private EditText filterText;
        private PopupMenu sortMenu;
        private AppBarLayout appBarLayout;
        private View editRecyclerViewHolder;
        private ViewGroup tabsHolder;
        private TextView listingCountText;
        private TextView expiredCountText;
        private View expiredCountSeparator;
        private View extraCounts;
        private LinearLayout headerLeftButtons;
        /// <summary>
        /// Replaced on each text change in FilterText_Changed, so only the last edit within the
        /// delay reaches FilterChanged.
        /// </summary>
        private CancellationTokenSource filterCancellation = new CancellationTokenSource();
        private Button filterClearButton;
        private ImageView searchOptionsButton;
        private ImageView searchCloseButton;
        private TextView selectedCountText;
        private LinearLayout checkboxHolder;
        private View checkBillingView;
        private View expiredHolder;
        private Button relistOnlyButton;

        /// <summary>
        /// Stores the whole Model as JSON, so every Model property that Json.NET serializes
        /// survives recreation; a null bundle is skipped.
        /// </summary>
        public void SaveState(Bundle b)
        {                       
            if (b != null)
                b.PutString(app, JsonConvert.SerializeObject(Model));
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            SaveState(outState);
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            // In edit mode the toolbar shows no items at all; StartEditMode and
            // OnEditModeCancelled invalidate the menu so that this method runs again.
            if (IsEditMode)
	        {
		        menu.Clear();
		        return;
	        }
            
			base.OnCreateOptionsMenu(menu, inflater);

            // Pro accounts get no pane menu; other accounts get pane1 on the all-listings view and
            // pane2 on the expired view.
            if (!LoadListingsHelper.IsProAccount())
            {
		        if (Model.CurrentViewMode == MyListingsViewMode.ShowAll)
			        inflater.Inflate(Resource.Menu.menu_mylistings_pane1, menu);
		        else
			        inflater.Inflate(Resource.Menu.menu_mylistings_pane2, menu);
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
			return inflater.Inflate(Resource.Layout.fragment_my_listings, container, false);
        }

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);
            // Restoring first matters because the page adapter below receives Model, and a Model
            // replaced after that point would not reach it.
            RestoreState(savedInstanceState);
         
            viewPager = view.FindViewById<ViewPager2>(Resource.Id.viewpager);
            viewPager!.Adapter = new MyListingsPageAdapter(this, Model);
            tabManageButton = view.FindViewById<Button>(Resource.Id.my_listings_tab_manage);
            tabPastListingsButton = view.FindViewById<Button>(Resource.Id.my_listings_tab_past_listings);
            extraButton = view.FindViewById<Button>(Resource.Id.my_listings_extra);
            filterText = view.FindViewById<EditText>(Resource.Id.my_listings_filter);
			tabManageButton!.Click += TabManage_Click;
            tabPastListingsButton!.Click += TabPastListings_Click;
            extraButton!.Click += ShowSearchOptionsButton_Click;
            filterText!.AfterTextChanged += FilterText_Changed;
            filterText!.FocusChange += FilterText_FocusChange;
            // The sort popup is anchored on the extra button; making group 0 checkable and
            // exclusive gives a single choice, and UpdateModeUi checks the item that matches
            // Model.CurrentSortMode.
            sortMenu = new PopupMenu(Activity, extraButton);
            sortMenu.SetOnMenuItemClickListener(new SortMenuItemClickListener(this));
            sortMenu.Inflate(Resource.Menu.mylistings_sort_menu);
            sortMenu.Menu.SetGroupCheckable(0, true, true);

            appBarLayout = view.FindViewById<AppBarLayout>(Resource.Id.app_bar_layout);
            editRecyclerViewHolder = view.FindViewById<View>(Resource.Id.listings_edit_recycler_view_holder);
            tabsHolder = view.FindViewById<ViewGroup>(Resource.Id.boom_tabs);

            editButtonsLayout = view.FindViewById<LinearLayout>(Resource.Id.my_listings_edit_buttons);
            editFinishButton = view.FindViewById<Button>(Resource.Id.my_listings_edit_finish_button);
            editCancelButton = view.FindViewById<Button>(Resource.Id.my_listings_edit_cancel_button);
            selectAllCheckBox = view.FindViewById<CheckBox>(Resource.Id.my_listings_edit_select_all);
            checkboxHolder = view.FindViewById<LinearLayout>(Resource.Id.listings_edit_pane2_checkbox_holder);

            extraCounts = view.FindViewById<View>(Resource.Id.my_listings_extra_counts);

            listingCountText = view.FindViewById<TextView>(Resource.Id.my_listings_counts1);
            expiredCountText = view.FindViewById<TextView>(Resource.Id.my_listings_counts2);
            expiredCountSeparator = view.FindViewById<View>(Resource.Id.my_listings_counts2_sep);
            headerLeftButtons = view.FindViewById<LinearLayout>(Resource.Id.ml_header_left_buttons);
            filterClearButton = view.FindViewById<Button>(Resource.Id.manage_listings_search_filter_clear_button);
            searchOptionsButton = view.FindViewById<ImageView>(Resource.Id.manage_listings_search_options_button);
            searchCloseButton = view.FindViewById<ImageView>(Resource.Id.manage_listings_search_close_button);
			selectedCountText = view.FindViewById<TextView>(Resource.Id.my_listings_edit_selected_count);
            checkBillingView = view.FindViewById(Resource.Id.check_billing);
            expiredHolder = view.FindViewById(Resource.Id.my_listings_expired_holder);
            relistOnlyButton = view.FindViewById<Button>(Resource.Id.my_listings_relist_only);

            relistButton = view.FindViewById<Button>(Resource.Id.my_listings_edit_relist_button);
            editFinishButton!.Click += Finish_Click;
            editCancelButton!.Click += Cancel_Click;
            selectAllCheckBox!.CheckedChange += SelectAll_CheckedChange;

            filterClearButton!.Click += FilterClearButton_Click;
            searchOptionsButton!.Click += HideSearchButton_Click;
            relistButton.Click += Relist_Click;
            // Tapping the expired-count separator acts like the past-listings tab.
            expiredCountSeparator.Click += TabPastListings_Click;
            relistOnlyButton.Click += Pane2ExtraButton_Click;
            
            // Post defers LayoutLoaded until after layout, when headerLeftButtons has a measured
            // width to record.
            headerLeftButtons.Post(LayoutLoaded);
            // The pager may have no child views yet, in which case GetFragment returns null and
            // the page-dependent steps inside UpdateModeUi are skipped.
            UpdateModeUi();
		}

        /// <summary>
        /// The first tap with text in the box clears it and reloads at once, without the typing
        /// delay; a tap on an empty box leaves search mode.
        /// </summary>
        private void FilterClearButton_Click(object sender, EventArgs e)
        {
	        if (filterText.Text.Length > 0)
	        {
		        filterText.Text = "";
		        FilterChanged();
		        return;
	        }

	        ShowSearchMode(false);
        }

        private void HideSearchButton_Click(object sender, EventArgs e)
        {
	        ShowSearchMode(false);
        }

		private void SelectAll_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
		{
			// AllSelected is also kept in Model because CancelSelectedItems and
			// RelistSelectedItems use it to choose DeleteAll or RelistAll over the list of ids.
			Model.AllSelected = e.IsChecked;
			var adapter = GetFragment(Model.CurrentPageIndex);
			if (adapter != null)
			{
				if (e.IsChecked)
					adapter.SelectAll();
				else
					adapter.DeselectAll();

				adapter.RefreshPage();
			}
		}

		private void ShowSearchOptionsButton_Click(object sender, EventArgs e)
		{
			sortMenu.Show();
		}

		/// <summary>
		/// Only gaining focus opens search mode; losing focus leaves it open, and closing goes
		/// through ShowSearchMode(false).
		/// </summary>
		private void FilterText_FocusChange(object sender, View.FocusChangeEventArgs e)
		{
		    if (e.HasFocus)
				ShowSearchMode(e.HasFocus);
		}
	    
		/// <summary>
		/// Each change cancels the previous wait and starts a new 500 ms one. For example, typing
		/// three letters 200 ms apart cancels the first two waits, whose Task.Delay throws and
		/// returns, so only the third change calls FilterChanged, 500 ms after the last letter.
		/// </summary>
		private async void FilterText_Changed(object sender, AfterTextChangedEventArgs e)
		{
			// need a little delay for a more responsive feel
			filterCancellation.Cancel();
			filterCancellation = new CancellationTokenSource();

            try
            {
                await Task.Delay(500, filterCancellation.Token);
            }
            catch
            {
                return;
            }

            FilterChanged();
        }

        /// <summary>
        /// Copies the box text into Model so that Reload passes it as the filter to the current
        /// page.
        /// </summary>
        private void FilterChanged()
		{
			// user typed something, do a filter
			Model.CurrentTextFilter = filterText!.Text;
			Reset();
		}

		/// <summary>
		/// Back first closes an open search box and consumes the press; the base handling runs only
		/// when search is closed.
		/// </summary>
		public override bool OnBackPressed()
		{
			if (Model.IsFilterExpanded)
			{
				ShowSearchMode(false);
				return true;
			}

			return base.OnBackPressed();
		}

		private void TabManage_Tab_Unselected(object sender, TabLayout.TabUnselectedEventArgs e)
		{
            // switching tabs exits editing mode
			if (IsEditMode)
				EnableEditMode(false);
		}

		private void TabManage_TabSelected(object sender, TabLayout.TabSelectedEventArgs e)
		{
			Model.CurrentPageIndex = e.Tab.Position;
			Model.CurrentPageId = Model.PageIds[e.Tab.Position];
		}

		/// <summary>
		/// Edit mode is left before UpdateModeUi, so SetupEditMode finds IsEditMode off and
		/// restores the normal app bar; then the page reloads for the new mode.
		/// </summary>
		private void TabManage_Click(object sender, EventArgs e)
		{
            Model.CurrentViewMode = MyListingsViewMode.ShowAll;
            EnableEditMode(false);
            UpdateModeUi();
			Reload();
		}

		private void TabPastListings_Click(object sender, EventArgs e)
		{
			Model.CurrentViewMode = MyListingsViewMode.ShowExpired;
            EnableEditMode(false);
            UpdateModeUi();
            Reload();
		}

		private void UpdateModeUi()
		{
			tabManageButton.Selected = Model.CurrentViewMode == MyListingsViewMode.ShowAll;
			tabPastListingsButton.Selected = Model.CurrentViewMode == MyListingsViewMode.ShowExpired;

			// The underline follows tabManageButton.Selected, so any mode other than ShowAll
			// underlines the past-listings button.
			if (tabManageButton.Selected)
			{
				tabManageButton.PaintFlags |= PaintFlags.UnderlineText;
				tabPastListingsButton.PaintFlags &= ~PaintFlags.UnderlineText;
			}
			else
			{
				tabPastListingsButton.PaintFlags |= PaintFlags.UnderlineText;
				tabManageButton.PaintFlags &= ~PaintFlags.UnderlineText;
			}

			// Submitted is the default check; only PriceLow and PriceHigh map to other items, so
			// any other sort mode shows submitted as checked.
			var sort_id = Resource.Id.mylistings_sort_menu_submitted;
			switch (Model.CurrentSortMode)
			{
				case MyListingsSortMode.PriceLow:
					sort_id = Resource.Id.mylistings_sort_menu_price_low;
					break;
				case MyListingsSortMode.PriceHigh:
					sort_id = Resource.Id.mylistings_sort_menu_price_high;
					break;
			}

			sortMenu.Menu.FindItem(sort_id)?.SetChecked(true);

			// Passing false keeps the current page's selections while still applying ShowChecks
			// and the layout for the current IsEditMode.
			SetupEditMode(false);
			
			UpdateCountText();

			// The options menu is rebuilt because OnCreateOptionsMenu depends on the view mode and
			// the edit state.
			Activity.InvalidateOptionsMenu();
		}

		private void UpdateCountText()
		{
			// Counts come from the current page fragment; with no page yet, the count text stays
			// unchanged.
			var page_adapter = GetFragment(Model.CurrentPageIndex);
			if (page_adapter != null)
			{
                page_adapter.GetRecordCounts(out var max_listings, out var expired_listings);
                SetListingCount(max_listings, expired_listings);
            }
		}

		public void SetListingCount(int maxRecords, int expiredRecords)
        {
            // A value of 1 gives "1 Listing", while 0 or 5 give "0 Listings" and "5 Listings".
            listingCountText.Text = $"{maxRecords} Listing{(maxRecords == 1 ? "" : "s")}";
            expiredCountText.Text = $"{expiredRecords} Expired";
            listingCountText.Visibility = Model.CurrentViewMode == MyListingsViewMode.ShowAll ? ViewStates.Visible : ViewStates.Gone;
            // The separator shows only when there are expired listings and extraCounts only when
            // there are none, so exactly one of the two is visible.
            expiredCountSeparator.Visibility = expiredRecords > 0 ? ViewStates.Visible : ViewStates.Gone;
            extraCounts.Visibility = expiredRecords == 0 ? ViewStates.Visible : ViewStates.Gone;

            // The relist button shows only in the expired view, with at least one expired listing,
            // and only for accounts that are not pro.
            if (Model.CurrentViewMode == MyListingsViewMode.ShowExpired && expiredRecords > 0)
            {
                relistButton.Visibility = LoadListingsHelper.IsProAccount() ? ViewStates.Gone : ViewStates.Visible;
            }
            else
            {
                relistButton.Visibility = ViewStates.Gone;
            }
        }

        public override void SetEditSelectedCount(int count)
		{
			base.SetEditSelectedCount(count);
			UpdateSelectedCount();
		}

        public void UpdateSelectedCount()
		{
			var c = GetEditSelectedCount();
			selectedCountText.Text = $"{@c} Listings Selected";
		}

        /// <summary>
        /// Returns null while the pager has no child views or has another adapter type; the callers
        /// that use page fragments skip their page work on null.
        /// </summary>
        private MyListingsPageFragment GetFragment(int index)
		{
			if (viewPager.ChildCount == 0)
				return null;

			if (viewPager.Adapter is MyListingsPageAdapter adapter)
				return adapter.GetFragment(index) as MyListingsPageFragment;

			return null;
		}

        private MyListingsPageFragment GetCurrentAdapter()
		{
			return GetFragment(viewPager!.CurrentItem);
		}

		/// <summary>
		/// The seller and billing fetches are started without being awaited, so the page request
		/// runs alongside them and each one updates the UI when it completes.
		/// </summary>
		public override void OnTokenAcquired()
		{
            // this is an entry page so we need to acquire Seller Information from the API
			GetSellerInformation();
			GetBillingInformation();
            RefreshPages();
		}

		private async Task GetSellerInformation()
		{
			// On a non-null result SellerInfo is stored and UpdateModeUi runs again; a null result
			// leaves Model and the UI untouched.
			var (_, userInfo) = await ClientFact.FetchByCode(AuthorizationProvider.Get(Activity), 0, RealHostActivity).IsCancelled();
			// set the actual tab selection
			if (userInfo != null)
			{
				Model.SellerInfo = userInfo;

				UpdateModeUi();
			}
		}

		private async void RefreshPages()
		{
			var activity = GetBaseActivity();
			// Connectivity is checked before the request and again after it, since it can change
			// during the await; the adapter is notified only if the device is still online.
			if (!IsOnline)
				return;

			await Model.GetPages(AuthorizationProvider.Get(activity));

			if (!IsOnline)
				return;

			// The adapter is notified so the pager rebuilds for Model's new page list, then Reset
			// reloads the current page with the current mode, sort and filter.
			viewPager.Adapter.NotifyDataSetChanged();
			viewPager.Invalidate();
			Reset();
		}

		private async void GetBillingInformation()
		{
			// After billing information is stored, ShowProInfo switches the relist button and the
			// billing view; a null result changes nothing.
			var (_, userBillingInfo) = await ClientFact.FetchByCode(AuthorizationProvider.Get(Activity), 0, RealHostActivity).GetUserBillingInfo();
			if (userBillingInfo != null)
			{
				Model.BillingInfo = userBillingInfo;
				ShowProInfo();
			}
		}

		private void ShowProInfo()
		{
			// Pro accounts see the billing check view instead of the relist button, and other
			// accounts see the reverse; whichever of this method and SetListingCount runs last
			// decides the relist button's visibility.
			relistButton.Visibility = LoadListingsHelper.IsProAccount() ? ViewStates.Gone : ViewStates.Visible;
            checkBillingView.Visibility = LoadListingsHelper.IsProAccount() ? ViewStates.Visible : ViewStates.Gone;
		}
		
		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			var id = item.ItemId;
			// The relist item from the pane menu starts edit mode.
			if (id == Resource.Id.my_listings_sub_max_RELIST)
			{
                StartEditMode();
                return true;
			}
			base.OnOptionsItemSelected(item);
			return false;
		}

		private void StartEditMode()
		{
			// The title depends on the view mode: editing in the all-listings view, relisting in
			// the expired view.
			var title = Model.CurrentViewMode == MyListingsViewMode.ShowAll ? "Editing Listings" : "Relisting Expired Listings";

            EnableEditMode(true, 0, title);
						
			// The menu is invalidated so that OnCreateOptionsMenu runs again for the edit state.
			Activity.InvalidateOptionsMenu();

			// ShowChecks is set before SetupEditMode(true), which clears old selections first and
			// then passes the flag on to the page.
			Model.ShowChecks = true;
			SetupEditMode(true);
		}

		public override void OnEditModeStarted()
        {

        }

		public override void OnEditModeCancelled()
		{
			// Hides the checks and rebuilds the menu; SetupEditMode(true) also clears the page's
			// selections and the select-all box, and the counts are then refreshed.
			Model.ShowChecks = false;
			Activity.InvalidateOptionsMenu();
			SetupEditMode(true);
			UpdateCountText();
		}

		/// <summary>
		/// With reset_selection the page's selections are cleared and select-all is unchecked; the
		/// layout follows IsEditMode, not the argument.
		/// </summary>
		private void SetupEditMode(bool reset_selection = false)
		{
			var fragment = GetFragment(Model.CurrentPageIndex);
			if (fragment != null)
			{
				if (reset_selection)
					fragment.DeselectAll();

				fragment.SetShowChecks(Model.ShowChecks);
				fragment.RefreshForEditMode();
			}

			if (IsEditMode)
			{
				// In the all-listings view edit mode has no bottom buttons or select-all box;
				// those appear only for expired listings.
				if (Model.CurrentViewMode == MyListingsViewMode.ShowAll)
				{
					editButtonsLayout.Visibility = ViewStates.Gone;
					checkboxHolder.Visibility = ViewStates.Gone;
				}
				else
				{
					editButtonsLayout.Visibility = ViewStates.Visible;
					checkboxHolder.Visibility = ViewStates.Visible;
				}

				// in select mode, the app bar tabs go away and the top recycler view stops scrolling with the bottom
				appBarLayout.Visibility = ViewStates.Gone;
				editRecyclerViewHolder.Visibility = ViewStates.Visible;

				var lp = tabsHolder.LayoutParameters as CoordinatorLayout.LayoutParams;
				if (lp != null)
				{
					// Removing the behavior detaches the tabs from app-bar scrolling; normal mode
					// puts a new ScrollingViewBehavior back.
					lp.Behavior = null;
					tabsHolder.RequestLayout();
				}

				UpdateSelectedCount();
			}
			else
			{
                // back to normal mode
                appBarLayout.Visibility = ViewStates.Visible;
                editRecyclerViewHolder.Visibility = ViewStates.Gone;
                
				var lp = tabsHolder.LayoutParameters as CoordinatorLayout.LayoutParams;
				if (lp != null)
				{
					lp.Behavior = new AppBarLayout.ScrollingViewBehavior();
					tabsHolder.RequestLayout();
				}
			}

			// If the box was checked, unchecking it raises SelectAll_CheckedChange, which sets
			// AllSelected to false and deselects the page again.
			if (reset_selection)
				selectAllCheckBox.Checked = false;
		}

		private async void Cancel_Click(object sender, EventArgs e)
		{
			await CancelSelectedItems();
		}

		private void Finish_Click(object sender, EventArgs e)
		{
            // Relisting needs at least one selected listing; otherwise a dialog is shown and
            // nothing is sent.
            if (GetEditSelectedCount() == 0)
            {
                Helpers.ShowDialog(Activity, null, "No Selections exist to cancel.", DialogType.OK);
                return;
            }
            
			RelistSelectedItems();
		}

		/// <summary>
		/// With AllSelected the whole page is deleted whatever the id list holds; otherwise a copy
		/// of the selected ids is passed, so later changes to the selection do not change the list
		/// being processed.
		/// </summary>
		private async Task CancelSelectedItems()
        {
	        var page_adapter = GetFragment(Model.CurrentPageIndex);
	        if (page_adapter != null)
	        {
                if (Model.AllSelected)
                {
                    await page_adapter.DeleteAll();
                    return;
                }

                var selected = new List<long>(page_adapter.Model.SelectedItems);
                await page_adapter.DeleteSelected(selected);
			}
        }
		
		/// <summary>
		/// Same choice as CancelSelectedItems: RelistAll when everything is selected, otherwise a
		/// copied list of the selected ids.
		/// </summary>
		private async void RelistSelectedItems()
        {
	        var page_adapter = GetFragment(Model.CurrentPageIndex);
	        if (page_adapter != null)
	        {
                if (Model.AllSelected)
                {
                    await page_adapter.RelistAll();
                    return;
                }

                var selected = new List<long>(page_adapter.Model.SelectedItems);
                await page_adapter.RelistSelected(selected);
			}
        }
		
		private void Reset()
		{
			Reload();
		}

		/// <summary>
		/// Does nothing while no page fragment exists; otherwise it reloads with the mode, sort and
		/// filter from Model and then refreshes the page.
		/// </summary>
		public async void Reload()
		{
			var adapter = GetFragment(Model.CurrentPageIndex);
			if (adapter != null)
			{
				await adapter.Reload(Model.CurrentViewMode, Model.CurrentSortMode, Model.CurrentTextFilter);
                adapter.RefreshPage();
            }
		}

		private void Pane2ExtraButton_Click(object sender, EventArgs e)
		{
			// The billing URL opens only once billing information has loaded and the URL is not
			// empty.
			if (Model.BillingInfo != null && Model.BillingInfo.BillingUrl.Length > 0)
				OpenUrl(Model.BillingInfo.BillingUrl);
		}

		private void Relist_Click(object sender, EventArgs e)
		{
			StartEditMode();
		}

		void LayoutLoaded()
		{
			// The width is recorded only while search is collapsed, because search mode hides the
			// left buttons.
			if (!Model.IsFilterExpanded)
                Model.LeftButtonsWidth = headerLeftButtons.Width;
		}

		void OnFilterHeightChanged(int maxHeight)
		{
		    filterText.RequestLayout();
		}

		public MyListingsViewModel Model { get; private set; } = new MyListingsViewModel();

		/// <summary>
		/// The Model saved by SaveState comes back; without a saved state the Model stays as
		/// NewInstance left it.
		/// </summary>
		private void RestoreState(Bundle b)
		{
			// A null bundle or a missing key leaves Model as it is.
			var json = b?.GetString(app);
			if (json != null)
				Model = JsonConvert.DeserializeObject<MyListingsViewModel>(json);
		}

		/// <summary>
		/// In search mode the filter box takes the header from the left buttons. Leaving it clears
		/// the focus from the box.
		/// </summary>
		private void ShowSearchMode(bool show)
		{
			Model.IsFilterExpanded = show;
			headerLeftButtons.SetVisibleOrGone(!show);
			if (!show)
				filterText.ClearFocus();
		}

		/// <summary>
		/// The sort chosen in the sort menu (already in Model) is applied: the current page loads
		/// again in that order.
		/// </summary>
		public void SortAndDisplayData(bool reload)
		{
			// Reset goes through Reload, which reads Model.CurrentSortMode, so the sort must
			// already be stored in Model before this call.
			if (reload)
				Reset();
		}
	}
}
