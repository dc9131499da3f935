/*
 * Carries one saved search as an id, term, category and filter string. They are set through the
 * constructor, but the fields stay public and writable afterwards.
 */
using System.ComponentModel.DataAnnotations;


namespace mp.Core.ViewModels
{
    public class SavedSearchViewModel
    {
        public int ID;
        public string Term;
        public string Category;
        public string Filters;


        public SavedSearchViewModel(int id, string term, string category, string filters)
        {
            ID = id;
            Term = term;
            Category = category;
            Filters = filters;
        }
    }
}
