/*
 * A suggestion entry with public fields. The parameterless constructor fills placeholders (ids -1,
 * empty strings, count 0), the other takes term, ids, category and count, and both leave
 * IsItemNumber false.
 */
namespace RalmeMex {

    public class SearchSuggestion {
        public long SectionId;
        public long CategoryId;
        public string Category;
        public string SearchTerm;
        public int ResultCount;
        public bool IsItemNumber;

        public SearchSuggestion() {
            SectionId = -1;
            CategoryId = -1;
            Category = "";
            SearchTerm = "";
            ResultCount = 0;
            IsItemNumber = false;
        }

        public SearchSuggestion(string term, long sectionid, long categoryid, string category, int resultcount) {
            SearchTerm = term;
            SectionId = sectionid;
            CategoryId = categoryid;
            Category = category;
            ResultCount = resultcount;
            IsItemNumber = false;
        }

        public string GetDisplaySearchTerm() {
            if (IsItemNumber) {
                // When IsItemNumber is set, the display text is StringLookup's text for that id
                // followed directly by SearchTerm, with no separator added here.
                return StringLookup.GetString(26295) + SearchTerm;
            }
            return SearchTerm;
        }
    }
}
