/*
 * Wraps an array of SearchSuggestion; nothing initializes it, so it stays null until assigned.
 */
namespace RalmeMex {

    public class SearchSuggestionsResult {
        public SearchSuggestion[] Suggestions;
    }
}
