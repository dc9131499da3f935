using System;
using System.Collections.Generic;
using System.Linq;
using mp.Core.ViewModels;
using RalmeMex;

namespace mp.Fragments
{
    /// <summary>
    /// Reads a categories model as the lists of the categories screens show it.
    /// </summary>
    public static class ResponseDataWrapper
    {
        /// <summary>
        /// How many categories the model holds; none before it is loaded.
        /// </summary>
        public static int GetNumCategories(CategoriesListViewModel model)
        {
            return model.SectionCategories == null ? 0 : model.SectionCategories.Count;
        }

        /// <summary>
        /// The categories as one group of rows, each named from the app's cache, in the model's
        /// order, so a row's position is its index in the model.
        /// </summary>
        public static List<Tuple<int, List<StringId>>> GetPrimaryCategoryList(CategoriesListViewModel model)
        {
            var cache = ((PageLoader)ServiceLocator.Api).Cache;
            var rows = model.SectionCategories.Select(sc => new StringId(cache.GetCategoryName(sc.CategoryId), sc.CategoryId)).ToList();
            return new List<Tuple<int, List<StringId>>> { Tuple.Create(0, rows) };
        }
    }
}
