/*
 * Holds screen state for fragment view models and loads the section and category pairs that a
 * category list shows. InitModel stores the section, category and mode, then calls RefreshModel,
 * which fills SectionCategories from one of three sources chosen by Mode: the category cache of
 * the API's PageLoader, the locally stored recent items, or a popular list kept in local storage
 * for up to 24 hours. Each path ends in SetSectionCategories, so callers read SectionCategories
 * after awaiting the call. CategoriesViewModel only carries starting values.
 */
using JP.Constants;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace mp.Core.ViewModels
{
    /// <summary>
    /// Title and edit-selection state for a fragment; it starts outside edit mode, with no items
    /// counted as selected and the application title.
    /// </summary>
    public class BaseFragmentViewModel
    {
        public bool HasDefaultMenu { get; set; }
        public bool IsEditMode { get; set; }
        public int EditSelectedCount { get; set; }
        public string NonEditTitle { get; set; }
        public string EditTitleFormat { get; set; }

        public BaseFragmentViewModel()
        {
            EditSelectedCount = 0;
            IsEditMode = false;
            NonEditTitle = Keys.ApplicationTitle;
            // The edit title joins the word Selected with Token's placeholder pattern; the
            // placeholder is left unfilled here.
            EditTitleFormat = $"Selected{Token.POST_TIPE_PLACEHOLDER_PATTERN}";
        }
    }

    /// <summary>
    /// Pairs a section id with a category id, both public fields set by the constructor.
    /// </summary>
    public class SectionCategory
    {
        public long SectionId;
        public long CategoryId;

        public SectionCategory(long sectionId, long categoryId)
        {
            this.SectionId = sectionId;
            this.CategoryId = categoryId;
        }
    }

    public partial class CategoriesListViewModel
    {
        public long CurrentSection { get; set; }
        public long CurrentCategory { get; set; }
        public CategoriesViewMode Mode { get; set; }

        /// <summary>
        /// The arguments are stored before refreshing because RefreshModel reads Mode to pick its
        /// source.
        /// </summary>
        public async System.Threading.Tasks.Task InitModel(CategoriesViewMode mode, long section, long category, ApiOptions handler, System.Threading.CancellationToken token)
        {
            CurrentSection = section;
            CurrentCategory = category;
            Mode = mode;
            await RefreshModel(handler, token);
        }

        public async System.Threading.Tasks.Task RefreshModel(ApiOptions handler, System.Threading.CancellationToken token)
        {
            List<SectionCategory> latest = null;

            // Any mode not named below falls to default and loads the full list, the same as All.
            switch (Mode)
            {
                case CategoriesViewMode.All:
                default:
                    await GetFullData(handler, token);
                    break;
                case CategoriesViewMode.Recent:
                    latest = GetRecent();
                    SetSectionCategories(latest);
                    break;
                case CategoriesViewMode.Popular:
                    latest = await GetLatest(handler, token);
                    SetSectionCategories(latest);
                    break;
            }
        }

        private async System.Threading.Tasks.Task<List<SectionCategory>> GetLatest(ApiOptions handler, System.Threading.CancellationToken token)
        {
            var sectionCategories = new List<SectionCategory>();

            var lastCatRequest = LocalCache.LoadPopularCategories();
            // needLatest stays true unless a stored list exists, has at least one category and was
            // saved under 24 hours ago; a list saved 23.5 hours ago is reused, while one saved 25
            // hours ago is fetched again.
            bool needLatest = true;
            if (lastCatRequest != null && lastCatRequest.Categories.Count > 0)
            {
                TimeSpan difference = DateTime.UtcNow - lastCatRequest.UpdatedAt;

                if (difference.TotalHours < 24)
                    needLatest = false;
            }

            if (needLatest)
            {
                var allCategories = await ServiceLocator.Store.FetchItem(0, handler, token).GetCategoriesAsync();
                // Only an OK status with a non-null list replaces and saves the store; otherwise
                // lastCatRequest keeps what was loaded, so an older stored list is returned, or an
                // empty list when nothing was stored.
                if (allCategories.Item1 == HttpStatusCode.OK && allCategories.Item2 != null)
                {
                    lastCatRequest = new LocalCache.RecentCategoriesStore();
                    lastCatRequest.UpdatedAt = DateTime.UtcNow;

                    // The cache item's Timestamp field holds the section id here, and the reading
                    // code below maps it back into SectionId.
                    lastCatRequest.Categories = allCategories.Item2.Select(c => (new LocalCache.RecentItem { ItemId = c.Id, Timestamp = c.SectionId, Count = 0 })).ToList();

                    LocalCache.SavePopularCategories(lastCatRequest);
                }
            }

            if (lastCatRequest != null)
                sectionCategories = lastCatRequest.Categories.Select(x => (new SectionCategory(x.Timestamp, x.ItemId))).ToList();

            return sectionCategories;
        }

        private List<SectionCategory> GetRecent()
        {
            var sectionCategories = new List<SectionCategory>();

            var recentStore = LocalCache.LoadRecentItems();
            // Recent items are read the same way as popular ones: Timestamp becomes the section id
            // and ItemId the category id.
            sectionCategories = recentStore.Items.Select(x => (new SectionCategory(x.Timestamp, x.ItemId))).ToList();

            return sectionCategories;
        }

        private async System.Threading.Tasks.Task<List<RalmeMex.CategoryCount>> GetTrends(ApiOptions handler, System.Threading.CancellationToken token) => await ((PageLoader)ServiceLocator.Api).Cache.GetJobCategoriesWithCount(handler, token);

        /// <summary>
        /// True when the local recent store holds at least one item; the store is loaded again on
        /// each call.
        /// </summary>
        public bool AreThereRecentCategories()
        {
            var recentStore = LocalCache.LoadRecentItems();
            return recentStore.Items.Count > 0;
        }

        /// <summary>
        /// The sections and categories the screen lists in the current mode.
        /// </summary>
        public List<SectionCategory> SectionCategories { get; set; }

        /// <summary>
        /// Lists every category of the app's cache with its section, loading the cache first when
        /// it holds none.
        /// </summary>
        public async System.Threading.Tasks.Task GetFullData(ApiOptions handler, System.Threading.CancellationToken token)
        {
            // An empty category list triggers one load through the API before the cache is read;
            // the cache is taken from the PageLoader again after the load rather than held from
            // before it.
            if (((PageLoader)ServiceLocator.Api).Cache.m_CategoryList.Count == 0)
                await ServiceLocator.Api.ExecuteAsync(handler, "");
            var cache = ((PageLoader)ServiceLocator.Api).Cache;
            // Each id in m_CategoryList is looked up with GetCategory to get its section, keeping
            // the list's order.
            SetSectionCategories(cache.m_CategoryList.Select(id => new SectionCategory(cache.GetCategory(id).SectionId, id)).ToList());
        }

        public void SetSectionCategories(List<SectionCategory> sectionCategories)
        {
            SectionCategories = sectionCategories;
        }

        /// <summary>
        /// The level above CurrentSection that the browser goes up to; -1 when there is none.
        /// </summary>
        public long ParentSectionID { get; set; }
    }
    
    public class CategoriesViewModel
    {
        public long CurrentSection { get; set; }
        public long CurrentCategory { get; set; }
        public CategoriesViewMode Mode { get; set; }

        /// <summary>
        /// Starts with section and category both at -1 and Mode set to All.
        /// </summary>
        public CategoriesViewModel()
        {
            CurrentSection = -1;
            CurrentCategory = -1;
            Mode = CategoriesViewMode.All;
        }
    }
}
