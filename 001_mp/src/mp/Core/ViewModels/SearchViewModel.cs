/*
 * Holds the state of a search screen: the typed text, the current category and section, which
 * suggestion source Mode selects, and lists of suggestions, saved searches and recent searches.
 * Each property only wraps its backing field, with no checks and no change notices. The
 * constructor makes every list non-null and every flag false, so a view can read them before
 * anything is fetched.
 */
using System.Collections.Generic;

using RalmeMex;


namespace mp.Core.ViewModels
{
    public class SearchViewModel
    {
        /// <summary>
        /// The three sources Mode can select; the constructor starts on Recent.
        /// </summary>
        public enum SuggestionMode
        {
            Recent,
            Saved,
            Intelli
        }

        string _Text;
        public string Text
        {
            get { return _Text; }
            set { _Text = value; }
        }

        long _CurrCat;
        public long CurrCat
        {
            get { return _CurrCat; } 
            set { _CurrCat = value; }
        }

        long _CurrSec;
        public long CurrSec
        {
            get { return _CurrSec; } 
            set { _CurrSec = value; }
        }

        SuggestionMode _Mode;
        public SuggestionMode Mode
        {
            get { return _Mode; } 
            set { _Mode = value; }
        }

        List<SearchSuggestionViewModel> _Suggestions;
        public List<SearchSuggestionViewModel> Suggestions
        { 
            get { return _Suggestions; } 
            set { _Suggestions = value; } 
        }

        List<SavedSearch> _SavedSearches;
        public List<SavedSearch> SavedSearches
        {
            get { return _SavedSearches; }
            set { _SavedSearches = value; }
        }

        List<SavedSearch> _RecentSearches;
        public List<SavedSearch> RecentSearches
        {
            get { return _RecentSearches; }
            set { _RecentSearches = value;}
        }

        bool _SavedSearchesLoaded;
        public bool SavedSearchesLoaded
        {
            get { return _SavedSearchesLoaded; }
            set {_SavedSearchesLoaded = value; }

        }

        bool _RecentSearchesLoaded;
        public bool RecentSearchesLoaded
        {
            get {return _RecentSearchesLoaded;}
            set { _RecentSearchesLoaded = value; }
        }

        bool _SavedSearchesAuthError;
        public bool SavedSearchesAuthError
        {
            get { return _SavedSearchesAuthError; } 
            set { _SavedSearchesAuthError = value; } 
        }

        public SearchViewModel()
        {
            Text = "";
            // Category and section start at -1 rather than the default 0.
            CurrCat = -1;
            CurrSec = -1;
            Mode = SuggestionMode.Recent;
            Suggestions = new List<SearchSuggestionViewModel>();
            SavedSearches = new List<RalmeMex.SavedSearch>();
            RecentSearches = new List<RalmeMex.SavedSearch>();
            // The lists start empty, and an empty list alone cannot show whether a fetch happened;
            // these flags record that separately for saved and recent searches.
            SavedSearchesLoaded = false;
            RecentSearchesLoaded = false;
            SavedSearchesAuthError = false;
        }
    }
}
