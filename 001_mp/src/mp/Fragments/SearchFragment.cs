/*
 * Runs a search screen with a toolbar search box, two tabs for recent and saved searches, and one
 * list. That list shows either those searches or live suggestions for the typed text. All screen
 * state sits in one SearchViewModel, which is written as JSON when state is saved and read back in
 * OnViewCreated. Typing, tab changes and reload requests all go through LoadSuggestions. It picks
 * what to show by the model's Mode and makes any earlier unfinished load drop its result. Row taps
 * and submitted queries replace the content frame with a listings fragment, and the adapters raise
 * events that the fragment's handlers turn into searches or deletions.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Xamarin.Essentials;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.AppCompat.App;
using Fragment = AndroidX.Fragment.App.Fragment;
using Google.Android.Material.Tabs;
using Newtonsoft.Json;
using Android.Content;
using AndroidX.Lifecycle;
using Android.Graphics;
using Android.Util;
using Java.Util;
using IEnumerable = System.Collections.IEnumerable;
using Polly;
using Android.Content.PM;
using RalmeMex;
using DialogFragment = AndroidX.Fragment.App.DialogFragment;
using FragmentManager = AndroidX.Fragment.App.FragmentManager;
using RecyclerView = AndroidX.RecyclerView.Widget.RecyclerView;
using SearchView = AndroidX.AppCompat.Widget.SearchView;
using Android.Animation;
using mp.Core.Models;
using mp.Core.ViewModels;

namespace mp.Fragments
{
    public partial class SearchFragment : BaseFragment
    {
        /// <summary>
        /// Bundle key for the JSON of the view model; SaveSearchViewModel writes it and
        /// OnViewCreated reads it, so both must use this same key.
        /// </summary>
        const string ARG_MODEL = "model";

        RecyclerView rvSuggestions;
        SuggestionsAdapter suggestionAdapter;
        SavedSearchesAdapter savedSearchAdapter;
        TextView textHeader;
        TabLayout categoryTabs;
        TabSelectedListener selectedTabChanged;
        TextView textAllResults;
        /// <summary>
        /// Belongs to the latest LoadSuggestions call; it is replaced on every call and cancelled
        /// by the next call or by OnDestroy.
        /// </summary>
        CancellationTokenSource suggestionsCancelSource;
        SearchView searchview;
        IMenuItem menuSearchItem;

        public SearchView GetSearchView() {
            return searchview;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Without this the fragment's OnCreateOptionsMenu is not called, and the search box
            // never appears.
            SetHasOptionsMenu(true);
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            SaveSearchViewModel(outState);
        }

        private void SaveSearchViewModel(Bundle outState)
        {
            if (outState != null)
            {
                // The whole model is stored, loaded flags included, so after a restore any list
                // already fetched is shown again without a new fetch.
                outState.PutString(ARG_MODEL, JsonConvert.SerializeObject(searchViewModel));
            }
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater menuInflater)
        {
            base.OnCreateOptionsMenu(menu, menuInflater);

            menuInflater.Inflate(Resource.Menu.menu_search, menu);
            menuSearchItem = menu.FindItem(Resource.Id.action_search);
            // Expands the search item at once, so the box is open when the screen appears rather
            // than shown as an icon.
            menuSearchItem.ExpandActionView();

            searchview = (SearchView)(menuSearchItem.ActionView);
            searchview.SetOnQueryTextListener(new SearchQueryTextListener(this));

            var editText = (EditText)searchview.FindViewById(Resource.Id.search_src_text);
            // This listener is set on the SearchView's inner text field, so that field's editor
            // actions go to EditorActionListener.
            editText.SetOnEditorActionListener(new EditorActionListener(this, editText));
            var intent = Activity.Intent;
            // A query in the launching intent prefills the box; passing false keeps SetQuery from
            // submitting it. The intent's section and category are stored so a later in-category
            // search can use them.
            if (intent != null && !String.IsNullOrEmpty(LaunchIntent.GetQuery(intent))) {
                searchview.SetQuery(LaunchIntent.GetQuery(intent), false);
                searchViewModel.CurrSec = LaunchIntent.GetSection(intent);
                searchViewModel.CurrCat = LaunchIntent.GetCategory(intent);
            }
        }

        // Inflate the layout for this fragment
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_search, container, false);
            return view;
        }

        class SearchQueryTextListener : Java.Lang.Object, SearchView.IOnQueryTextListener
        {
            SearchFragment parent;
            public SearchQueryTextListener(SearchFragment p)
            {
                parent = p;
            }
            public bool OnQueryTextChange(string newText)
            {
                parent.OnSearchViewTextChanged(newText);
                // Returning false leaves the SearchView free to run its default behaviour after
                // the text has been passed on.
                return false;
            }

            public bool OnQueryTextSubmit(string query)
            {
                parent.searchview.ClearFocus();
                parent.Search(query, false);
                // Returning true marks the submit as handled, so the SearchView takes no default
                // action of its own.
                return true;
            }
        }

        class EditorActionListener : Java.Lang.Object, TextView.IOnEditorActionListener
        {
            SearchFragment parent;
            EditText textField;

            public EditorActionListener(SearchFragment p, EditText textField)
            {
                parent = p;
                this.textField = textField;
            }
            public bool OnEditorAction(TextView v, [Android.Runtime.GeneratedEnum] ImeAction actionId, KeyEvent e)
            {
                // Only the keyboard's Search action starts a search; the query is read straight
                // from the text field, not from the SearchView.
                if (actionId == ImeAction.Search)
                {
                    var query = textField.Text;
                    parent.searchview.ClearFocus();
                    parent.Search(query, false);
                }
                // Every editor action is reported as consumed, including actions other than
                // Search.
                return true;
            }
        }

        void CloseSectionTabAndShowResults(object sender, System.EventArgs e)
        {
            // Tapping the all-results text expands the search item again.
            menuSearchItem.ExpandActionView();
        }


        public override void OnDestroy()
        {
            // The null checks cover a destroy that comes before OnViewCreated set these fields.
            // Cancelling makes a load still waiting on a response return without touching the
            // views.
            categoryTabs?.RemoveOnTabSelectedListener(selectedTabChanged);
            suggestionsCancelSource?.Cancel();
            base.OnDestroy();
        }

        void LoadSearches()
        {
            LoadSuggestions();
        }

        void ClearRecentSearches()
        {
            // Empties the stored recent searches, then has the list read them again.
            LocalCache.ClearSavedSearches();
            ReloadRecentSearches();
        }

        void ReloadRecentSearches()
        {
            // Clearing the flag makes the next Recent load read LocalCache again instead of
            // reusing the model's list.
            searchViewModel.RecentSearchesLoaded = false;
            LoadSuggestions();
        }

        void LoadMyListingsSearches() {
            // Clearing the flag makes the next Saved load ask the server again.
            searchViewModel.SavedSearchesLoaded = false;
            LoadSuggestions();
        }

        void LoadRecentSearches()
        {
            // Reads recent searches from local storage without awaiting, so the Recent branch of
            // LoadSuggestions has no await and needs no cancel check.
            searchViewModel.RecentSearches = LocalCache.LoadSavedSearches().SavedSearches;
            searchViewModel.RecentSearchesLoaded = true;
        }

        void SuggestionsAdapter_ItemClick(object sender, RVClickEventArgs e)
        {
            OnSuggestionClicked(e);
        }

        void SavedSearchesAdapter_ItemClick(object sender, RVClickEventArgs e)
        {
            OnSavedSearchClicked(e);
        }

        void SavedSearchesAdapter_ItemDelete(object sender, RVClickEventArgs e)
        {
            OnSavedSearchDeleted(e);
        }
        
        partial class TabSelectedListener : Java.Lang.Object, TabLayout.IOnTabSelectedListener
        {
            SearchFragment parent;
            public TabSelectedListener(SearchFragment p)
            {
                parent = p;
            }
            public void OnTabReselected(TabLayout.Tab tab)
            {
            }

            public void OnTabUnselected(TabLayout.Tab tab)
            {
            }

            /// <summary>
            /// The first tab shows the recent searches, the second the saved ones.
            /// </summary>
            public void OnTabSelected(TabLayout.Tab tab)
            {
                // The tab index is cast straight to the mode, so the tab order set up in
                // OnViewCreated must match the order of the mode values.
                parent.searchViewModel.Mode = (SearchViewModel.SuggestionMode)tab.Position;
                parent.LoadSuggestions();
            }
        }

        public partial class SavedSearchesAdapter : RecyclerView.Adapter
        {
            public event EventHandler<RVClickEventArgs> ItemClick;
            public event EventHandler<RVClickEventArgs> ItemDelete;

            public void DeleteAt(int position)
            {
                // Positions at or past the end are ignored. The list is the same object the view
                // model holds, so a removal also drops the entry from the model's recent or saved
                // list.
                if (position < ItemCount)
                {
                    savedSearches.RemoveAt(position);
                    NotifyItemRemoved(position);
                }
            }
            public override int ItemCount
            {
                get { return savedSearches.Count; }
            }

            public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
            {
                View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.search_suggestion_list_item, parent, false);

                // Passing OnDelete makes the remove icon visible on each row of this adapter.
                return new SearchSuggestionViewHolder(itemView, OnClick, OnDelete);
            }

            void OnClick(RVClickEventArgs args)
            {
                ItemClick?.Invoke(this, args);
            }

            void OnDelete(RVClickEventArgs args)
            {
                ItemDelete?.Invoke(this, args);
            }

            /// <summary>
            /// Holds the list passed to the constructor, not a copy; OnSavedSearchClicked and
            /// OnSavedSearchDeleted index into it by row position.
            /// </summary>
            internal List<SavedSearch> savedSearches;

            public SavedSearchesAdapter(List<SavedSearch> savedSearches)
            {
                this.savedSearches = savedSearches;
            }

            public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
            {
                var vh = (SearchSuggestionViewHolder)holder;
                // Only the first line is set for a saved or recent search.
                vh.TextLine1.Text = savedSearches[position].Term;
            }
        }

        public partial class SuggestionsAdapter : RecyclerView.Adapter
        {
            public event EventHandler<RVClickEventArgs> ItemClick;
            string highlightedText;

            public override int ItemCount
            {
                get { return suggestions.Count; }
            }

            public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
            {
                View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.search_suggestion_list_item, parent, false);

                // A null delete callback hides the remove icon, so suggestion rows can only be
                // tapped.
                return new SearchSuggestionViewHolder(itemView, OnClick, null);
            }

            void OnClick(RVClickEventArgs args)
            {
                ItemClick?.Invoke(this, args);
            }

            /// <summary>
            /// The view model's Suggestions list itself; OnSuggestionClicked reads it by the same
            /// positions.
            /// </summary>
            internal List<SearchSuggestionViewModel> suggestions;

            public SuggestionsAdapter(List<SearchSuggestionViewModel> suggestions, string highlightedText)
            {
                this.suggestions = suggestions;
                this.highlightedText = highlightedText;
            }

            /// <summary>
            /// The term, the category it is found in and how many listings it finds.
            /// </summary>
            public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
            {
                var vh = (SearchSuggestionViewHolder)holder;
                var suggestion = suggestions[position];
                vh.TextLine1.Text = suggestion.SearchTerm;
                vh.TextLine2.Text = suggestion.Category;
                // The count is shown as a plain number; for example, 42 is shown as "42".
                vh.TextLine3.Text = suggestion.ResultCount.ToString();
            }
        }

        public partial class SearchSuggestionViewHolder : RecyclerView.ViewHolder
        {
            public LinearLayout ContainerLayout;
            public TextView TextLine1;
            public TextView TextLine2;
            public TextView TextLine3;
            public ImageView LeftIcon;
            public ImageView ArrowIcon;
            public ImageView RemoveIcon;

            /// <summary>
            /// A tap on the row goes to click; the remove icon shows only with a delete callback.
            /// </summary>
            public SearchSuggestionViewHolder(View itemView, Action<RVClickEventArgs> click, Action<RVClickEventArgs> delete) : base(itemView)
            {
                ContainerLayout = itemView.FindViewById<LinearLayout>(Resource.Id.suggestion_container);
                TextLine1 = itemView.FindViewById<TextView>(Resource.Id.suggestion_line1);
                TextLine2 = itemView.FindViewById<TextView>(Resource.Id.suggestion_line2);
                TextLine3 = itemView.FindViewById<TextView>(Resource.Id.suggestion_line3);
                LeftIcon = itemView.FindViewById<ImageView>(Resource.Id.suggestion_left_icon);
                ArrowIcon = itemView.FindViewById<ImageView>(Resource.Id.suggestion_arrow_icon);
                RemoveIcon = itemView.FindViewById<ImageView>(Resource.Id.suggestion_remove_icon);
                // AdapterPosition is read when the tap happens, so a holder rebound to another row
                // reports that row, not the one it was created for.
                itemView.Click += (sender, e) => click(new RVClickEventArgs { View = itemView, Position = AdapterPosition });
                // Set once at creation; this holds because each adapter passes the same delete
                // callback, or null, for all of its rows.
                RemoveIcon.SetVisibleOrGone(delete != null);
                if (delete != null)
                {
                    RemoveIcon.Click += (sender, e) => delete(new RVClickEventArgs { View = itemView, Position = AdapterPosition });
                }
            }
        }

        /// <summary>
        /// Replaced whole in OnViewCreated when saved state exists; the nested listeners reach it
        /// through their parent field, so they see the replacement.
        /// </summary>
        SearchViewModel searchViewModel = new SearchViewModel();

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            string model = savedInstanceState?.GetString(ARG_MODEL);
            if (model != null)
            {
                // Restoring before LoadSearches runs lets the first load use the restored mode,
                // text and lists.
                searchViewModel = JsonConvert.DeserializeObject<SearchViewModel>(model);
            }
            rvSuggestions = view.FindViewById<RecyclerView>(Resource.Id.search_suggestions);
            textHeader = view.FindViewById<TextView>(Resource.Id.search_header);
            categoryTabs = view.FindViewById<TabLayout>(Resource.Id.search_category_tabs);
            textAllResults = view.FindViewById<TextView>(Resource.Id.search_all_results);
            rvSuggestions.SetLayoutManager(new LinearLayoutManager(Context));
            // The tabs are added recent first, then saved; TabSelectedListener turns these
            // positions into modes.
            categoryTabs.AddTab(categoryTabs.NewTab().SetText(GetString(Resource.String.search_recent)));
            categoryTabs.AddTab(categoryTabs.NewTab().SetText(GetString(Resource.String.search_saved)));
            selectedTabChanged = new TabSelectedListener(this);
            // The listener is added after the tabs, so adding them starts no load; the first load
            // comes from LoadSearches below.
            categoryTabs.AddOnTabSelectedListener(selectedTabChanged);
            textAllResults.Click += CloseSectionTabAndShowResults;
            LoadSearches();
        }

        /// <summary>
        /// Typed text asks for live suggestions; an empty box goes back to the recent searches.
        /// </summary>
        void OnSearchViewTextChanged(string text)
        {
            // Null text is stored as empty. Whitespace-only text such as "  " gives Recent mode;
            // text such as "ab" gives Intelli.
            searchViewModel.Text = text ?? "";
            searchViewModel.Mode = string.IsNullOrWhiteSpace(searchViewModel.Text) ? SearchViewModel.SuggestionMode.Recent : SearchViewModel.SuggestionMode.Intelli;
            LoadSuggestions();
        }

        /// <summary>
        /// Opens the results of the query; inCategory narrows them to the current section and
        /// category. The search is kept as the newest of the recent searches.
        /// </summary>
        void Search(string query, bool inCategory)
        {
            // Without inCategory only the query is set, so the results are not narrowed to a
            // section or category.
            var filters = new PageFilters { Query = query };
            if (inCategory)
            {
                filters.SectionId = searchViewModel.CurrSec;
                filters.CategoryId = searchViewModel.CurrCat;
            }
            Activity.SupportFragmentManager.AddOrReplaceFragment(Resource.Id.frame_container, ListingsFragment.NewInstance(filters, true), null);
            // The search is stored locally after the listings fragment has been placed.
            LocalCache.SaveSavedSearch(filters.ToSavedSearch());
        }

        /// <summary>
        /// Shows the list of the current mode, loading it first when it was never loaded; live
        /// suggestions are asked for anew each time, and a newer request cancels the one before.
        /// </summary>
        async void LoadSuggestions()
        {
            // Cancelling the previous source marks its request stale. Each call keeps its own
            // source in cancel, so after an await it can tell whether a newer call has started.
            suggestionsCancelSource?.Cancel();
            var cancel = suggestionsCancelSource = new CancellationTokenSource();
            // When the mode's number matches a tab, the header shows that tab's title. Otherwise
            // GetTabAt gives null and the typed text is shown instead.
            textHeader.Text = categoryTabs.GetTabAt((int)searchViewModel.Mode)?.Text ?? searchViewModel.Text;
            switch (searchViewModel.Mode)
            {
                case SearchViewModel.SuggestionMode.Recent:
                    if (!searchViewModel.RecentSearchesLoaded)
                    {
                        LoadRecentSearches();
                    }
                    ShowSavedSearches(searchViewModel.RecentSearches);
                    break;
                case SearchViewModel.SuggestionMode.Saved:
                    if (!searchViewModel.SavedSearchesLoaded)
                    {
                        var saved = await ClientFact.FetchByTitle("", 0, RealHostActivity).GetSavedSearches();
                        if (cancel.IsCancellationRequested)
                        {
                            return;
                        }
                        // The flag is set only on HTTP 200, so after a failed fetch the next Saved
                        // load tries again. A null list becomes empty so the adapter can count it.
                        searchViewModel.SavedSearchesLoaded = saved.Item1 == System.Net.HttpStatusCode.OK;
                        searchViewModel.SavedSearches = saved.Item2 ?? new List<SavedSearch>();
                    }
                    ShowSavedSearches(searchViewModel.SavedSearches);
                    break;
                default:
                    // The text is copied before the await, so the adapter gets the text this
                    // request was made for even if the model's text changes meanwhile.
                    var text = searchViewModel.Text;
                    // Live suggestions are not cached; every call in this mode fetches again.
                    var result = await ClientFact.FetchPage("", 0, RealHostActivity).GetSearchSuggestions(text);
                    // A newer call, or OnDestroy, cancelled this one during the await, so its
                    // stale result is dropped instead of replacing the newer list.
                    if (cancel.IsCancellationRequested)
                    {
                        return;
                    }
                    searchViewModel.Suggestions = new List<SearchSuggestionViewModel>();
                    // A missing response body or suggestion array gives an empty list instead of
                    // an exception.
                    foreach (var s in result.Item2?.Suggestions ?? new SearchSuggestion[0])
                    {
                        searchViewModel.Suggestions.Add(new SearchSuggestionViewModel { SectionId = s.SectionId, CategoryId = s.CategoryId, SearchTerm = s.SearchTerm, Category = s.Category, ResultCount = s.ResultCount, IsItemNumber = s.IsItemNumber });
                    }
                    suggestionAdapter = new SuggestionsAdapter(searchViewModel.Suggestions, text);
                    suggestionAdapter.ItemClick += SuggestionsAdapter_ItemClick;
                    rvSuggestions.SetAdapter(suggestionAdapter);
                    break;
            }
        }

        void ShowSavedSearches(List<SavedSearch> searches)
        {
            // A new adapter is built on every call; its list is the model's list itself, so
            // deletions in the adapter also reach the model.
            savedSearchAdapter = new SavedSearchesAdapter(searches);
            savedSearchAdapter.ItemClick += SavedSearchesAdapter_ItemClick;
            savedSearchAdapter.ItemDelete += SavedSearchesAdapter_ItemDelete;
            rvSuggestions.SetAdapter(savedSearchAdapter);
        }

        /// <summary>
        /// A suggestion searches its term within its section and category.
        /// </summary>
        void OnSuggestionClicked(RVClickEventArgs e)
        {
            // The index refers to the model's Suggestions, the list the current suggestion adapter
            // shows.
            var suggestion = searchViewModel.Suggestions[e.Position];
            searchViewModel.CurrSec = suggestion.SectionId;
            searchViewModel.CurrCat = suggestion.CategoryId;
            // The section and category are stored first, so Search with inCategory true narrows
            // the results by them.
            Search(suggestion.SearchTerm, true);
        }

        /// <summary>
        /// A recent or saved search opens its results with all its filters.
        /// </summary>
        void OnSavedSearchClicked(RVClickEventArgs e)
        {
            var search = savedSearchAdapter.savedSearches[e.Position];
            // The filters are rebuilt from the stored search, and its ID goes into the listings
            // fragment's arguments alongside them.
            var listings = ListingsFragment.NewInstance(new PageFilters(search), true);
            listings.Arguments.PutInt(ListingsFragment.ARG_SAVEDSEARCHID, search.ID);
            Activity.SupportFragmentManager.AddOrReplaceFragment(Resource.Id.frame_container, listings, null);
        }

        /// <summary>
        /// A saved search is deleted on the server and then leaves the list; a recent one is only
        /// removed from the list.
        /// </summary>
        async void OnSavedSearchDeleted(RVClickEventArgs e)
        {
            // The adapter is captured before the await, so the row is removed from the list that
            // was tapped even if a new load swaps adapters while the request runs.
            var adapter = savedSearchAdapter;
            // A server request is made only in Saved mode; in Recent mode the row leaves the list
            // at once.
            if (searchViewModel.Mode == SearchViewModel.SuggestionMode.Saved)
            {
                await ClientFact.FetchByTitle("", 0, RealHostActivity).GetSearchResultsById(adapter.savedSearches[e.Position].ID);
            }
            // e.Position is the row that was tapped.
            adapter.DeleteAt(e.Position);
        }
    }
}
