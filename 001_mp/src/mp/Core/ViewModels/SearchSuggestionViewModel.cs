/*
 * Describes one search suggestion: section and category ids, the term, a category name and a
 * result count, plus item number and username values. Both flags start false, and nothing here
 * keeps them in step with those two strings.
 */
using System.ComponentModel.DataAnnotations;

using RalmeMex;


namespace mp.Core.ViewModels
{
    public class SearchSuggestionViewModel
    {
        public long SectionId;
        public long CategoryId;
        public string SearchTerm;
        public string Category;
        public int ResultCount;

        public bool IsItemNumber;
        public bool IsUsername;
        public string Username;
        public string ItemNumber;

        public SearchSuggestionViewModel()
        {
            IsItemNumber = false;
            IsUsername = false;
        }
    }
}
