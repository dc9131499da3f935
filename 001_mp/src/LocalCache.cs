using System;
using System.Collections.Generic;
using System.Linq;
using RalmeMex;

static partial class LocalCache
{
    static IKeyValueStore store = ServiceLocator.Cache;

    const string vn_key = "prefsversion";
    const string ln_key = "username";
    const string ui_key = "userid";
    const string lu_key = "loggeduser";
    const string li_key = "loginid";
    const string ki_key = "isimpersonating";
    const string cu_key = "userinfo";
    const string uf_key = "userflags";
    const string lastuser_key = "lastuser";
    const string id_key = "firebaseid";
    const string rc_key = "recentcategories";
    const string mpg_key = "mpguid";
    const string cv_key = "cacheversion";
    const string w_key = "watches";
    const string s_key = "searches";
    const string lrs_key = "lastrecentsearch";
    const string lq_key = "lastquery";
    const string il_key = "incompletelisting";
    const string rl_key = "recentlistings";
    const string pm_key = "pendingmessages";
    const string vi_key = "versioninfo";
    const string cfg_key = "config";
    const string dcat_key = "defaultcategoriestab";
    const string dsec_key = "defaultbrowsesection";
    const string pc_key = "popularcategories";
    const string ri_key = "runcount";
    const string dev_id = "deviceid";
    const string lpfilters_key = "lastpagefilters";
    const string pro_key = "profilepicoffered";
    const string fse_key = "filtertooltipshown";
    const string ud_key = "usagedays";
    const string rd_key = "ratingdialogshown";
    const string oauth_key = "oauthfullname";


    #region CACHE VERSIONS

    public static void RunMigrations()
    {
        var prefsVersion = GetCacheVersion();

        // Each migration runs once, for stores whose recorded version is below its threshold. New
        // steps go here in ascending order, before the version is updated.
        if (prefsVersion < 10005)
        {
            FixSavedSearchConditions();
        }

        UpdateCacheVersion();
    }

    /// <summary>
    /// Saved searches whose Condition was 0 meaning "not set" are moved to -1. After this runs, 0
    /// is no longer read as unset.
    /// </summary>
    public static void FixSavedSearchConditions()
    {
        // update from 10004 to 10005: saved search with condition not set were set to 0, this should now be -1
        var ss = LoadSavedSearches();
        if (ss.SavedSearches.Count > 0)
        {
            ss.SavedSearches.ForEach(searchfix => {
                if(searchfix.Condition == 0) { searchfix.Condition = -1; }
            });
            SaveSavedSearches(ss);
        }
    }

    public static int GetCacheVersion()
    {
        // This key is read and written raw, without the key preparation that getstring uses. Its
        // entry therefore sits apart from the prepared entries.
        var value = getrawstring(StringLookup.GetString(31809));
        int result;

        if (!int.TryParse(value, out result))
        {
            result = 0;
        }

        return result;
    }

    /// <summary>
    /// The stored version is set to the current cache version, and only ever increases. If nothing is
    /// stored or the value will not parse, GetCacheVersion gives 0.
    /// </summary>
    public static void UpdateCacheVersion()
    {
        var prefsVersion = 10005;

        if (GetCacheVersion() < prefsVersion)
        {
            putrawstring(StringLookup.GetString(31809), prefsVersion.ToString());
        }
    }

    #endregion

    #region SESSION

    public static int GetRunCount()
    {
        return getint(StringLookup.GetString(31911), 0);
    }

    public static void IncrementRunCount()
    {
        putint(StringLookup.GetString(31911), GetRunCount() + 1);
    }

    public static string GetLoginId()
    {
        return getstring(StringLookup.GetString(31925));
    }

    public static void SetLoginId(string loginId)
    {
        putstring(StringLookup.GetString(31925), loginId);
    }

    public static UserInfo GetUserInfo()
    {
        var userInfoString = getstring(StringLookup.GetString(31875));

        // If the stored JSON is empty or will not parse, this returns null. Callers must handle
        // the case where no user info is stored.
        try { return Newtonsoft.Json.JsonConvert.DeserializeObject<UserInfo>(userInfoString); }
        catch { }

        return null;
    }

    public static void SaveUserInfo(UserInfo userInfo)
    {
        putstring(StringLookup.GetString(31875), Newtonsoft.Json.JsonConvert.SerializeObject(userInfo));
    }

    public static void ClearUserInfo()
    {
        removekey(StringLookup.GetString(31875));
    }

    public static UserFlags GetUserFlags()
    {
        var flags = getstring(StringLookup.GetString(31896));

        UserFlags userFlags = null;
        try
        {
            userFlags = Newtonsoft.Json.JsonConvert.DeserializeObject<UserFlags>(flags);
        }
        catch { }

        // Always returns an object. When nothing is stored, all flags are 0.
        if (userFlags == null)
        {
            userFlags = new UserFlags();
        }

        return userFlags;
    }

    public static void SaveUserFlags(UserFlags userFlags)
    {
        putstring(StringLookup.GetString(31896), Newtonsoft.Json.JsonConvert.SerializeObject(userFlags));
    }

    #endregion

    #region LOGGED OFF VALUES

    public static long GetLastUserId()
    {
        var value = getstring(StringLookup.GetString(31988));
        long result;

        if (!long.TryParse(value, out result))
        {
            result = 0L;
        }

        return result;
    }

    public static void SetLastUserId(long userId)
    {
        putstring(StringLookup.GetString(31988), userId.ToString());
    }

    #endregion

    #region USER

    public static long GetUserId()
    {
        var value = getstring(StringLookup.GetString(31942));
        long result;

        if (!long.TryParse(value, out result))
        {
            result = 0L;
        }

        return result;
    }

    public static void SetUserId(long userId)
    {
        putstring(StringLookup.GetString(31942), userId.ToString());
    }

    public static string GetUsername()
    {
        return getstring(StringLookup.GetString(31958));
    }

    public static void SetUsername(string username)
    {
        putstring(StringLookup.GetString(31958), username);
    }

    public static bool IsImpersonating()
    {
        return getint(StringLookup.GetString(32544), 0) == 1;
    }

    public static void SetImpersonating(bool impersonating)
    {
        putint(StringLookup.GetString(32544), impersonating ? 1 : 0);
    }

    #endregion

    #region FIREBASE

    public static string GetFirebaseId()
    {
        return getstring(StringLookup.GetString(32512));
    }

    public static void SetFirebaseId(string firebaseId)
    {
        putstring(StringLookup.GetString(32512), firebaseId);
    }

    public static void ClearLoggedUser()
    {
        removekey(StringLookup.GetString(32542));
    }

    #endregion

    #region LOCALLY CACHED

    public static string GetRecentCategories()
    {
        return getstring(StringLookup.GetString(32613));
    }

    public static void SetRecentCategories(string recentCategories)
    {
        putstring(StringLookup.GetString(32613), recentCategories);
    }

    public static int GetDefaultCategoriesTab()
    {
        return getint(StringLookup.GetString(32639), -1);
    }

    public static void SetDefaultCategoriesTab(int tab)
    {
        putint(StringLookup.GetString(32639), tab);
    }

    #endregion

    #region RECENTLY VIEWED

    public static void AddRecentItem(long itemId, long timestamp)
    {
        var recentItems = LoadRecentItems();
        // An entry matches only when both the item and the timestamp are equal, so the same item
        // viewed at another timestamp becomes a separate entry.
        var recentItem = recentItems.Items.Find(
            item => {
                return (item.Timestamp == timestamp && item.ItemId == itemId);
            }
        );

        // A repeat view raises the count and moves the entry to the front. The list keeps the 10
        // most recent entries.
        if (recentItem != null)
        {
            recentItem.Count++;
            recentItems.Items.Remove(recentItem);
        }
        else
        {
            recentItem = new RecentItem()
            {
                ItemId = itemId,
                Timestamp = timestamp,
                Count = 1
            };
        }

        recentItems.Items.Insert(0, recentItem);

        if (recentItems.Items.Count > 10)
        {
            recentItems.Items.RemoveRange(10, recentItems.Items.Count - 10);
        }

        SaveRecentItems(recentItems);
    }

    public static RecentItemStore LoadRecentItems()
    {
        RecentItemStore recentItems = null;
        try
        {
            var json = getstring(StringLookup.GetString(32597));
            recentItems = Newtonsoft.Json.JsonConvert.DeserializeObject<RecentItemStore>(json);
        }
        catch { }

        return recentItems ?? new RecentItemStore();
    }

    public static void SaveRecentItems(RecentItemStore recentItems)
    {
        putstring(StringLookup.GetString(32597), Newtonsoft.Json.JsonConvert.SerializeObject(recentItems));
    }

    #endregion

    #region SAVED ITEMS

    public static WatchStore LoadWatches()
    {
        WatchStore watchStore = null;
        try
        {
            var json = getstring(StringLookup.GetString(32691));
            watchStore = Newtonsoft.Json.JsonConvert.DeserializeObject<WatchStore>(json);
        }
        catch { }

        return watchStore ?? new WatchStore();
    }

    public static void SaveWatches(WatchStore watchStore)
    {
        putstring(StringLookup.GetString(32691), Newtonsoft.Json.JsonConvert.SerializeObject(watchStore));
    }

    public static void AddWatch(int watchType, long watchId)
    {
        var watchStore = LoadWatches();
        var watch = watchStore.Watches.Find(item => item.WatchType == watchType && item.WatchId == watchId);

        // A watch is added only once per type and id pair, at the front, and the store is written
        // only when something new was added.
        if (watch == null)
        {
            watch = new WatchEntry(watchType, watchId);
            watchStore.Watches.Insert(0, watch);
            SaveWatches(watchStore);
        }
    }

    public static void RemoveWatch(int watchType, long watchId)
    {
        var watchStore = LoadWatches();
        var removed = watchStore.Watches.RemoveAll(item => item.WatchType == watchType && item.WatchId == watchId);

        if (removed > 0)
        {
            SaveWatches(watchStore);
        }
    }

    /// <summary>
    /// All matches for each given pair are removed, and everything is written back in one save.
    /// </summary>
    public static void RemoveWatches(List<WatchEntry> watches)
    {
        if (watches.Count() > 0)
        {
            var watchStore = LoadWatches();
            watches.ForEach(watch =>
            {
                watchStore.Watches.RemoveAll(item => item.WatchType == watch.WatchType && item.WatchId == watch.WatchId);
            });
            SaveWatches(watchStore);
        }
    }

    public static void ClearWatches()
    {
        SaveWatches(new WatchStore());
    }

    public static RecentListingStore LoadRecentListings()
    {
        RecentListingStore recentListings = null;
        try
        {
            var json = getstring(StringLookup.GetString(32643));
            recentListings = Newtonsoft.Json.JsonConvert.DeserializeObject<RecentListingStore>(json);
        }
        catch { }

        return recentListings ?? new RecentListingStore();
    }

    public static void SaveRecentListings(RecentListingStore recentListings)
    {
        putstring(StringLookup.GetString(32643), Newtonsoft.Json.JsonConvert.SerializeObject(recentListings));
    }

    public static void AddRecentListing(int listingType, long listingId, bool moveToTop)
    {
        var maxCount = 50;
        var recentListings = LoadRecentListings();
        var index = recentListings.RecentListings.FindIndex(item => item.ListingType == listingType && item.ListingId == listingId);

        // A listing seen for the first time goes in at the front. When the list is full, the last
        // entry is dropped first, so the list holds at most 50.
        if (index == -1)
        {
            if (recentListings.RecentListings.Count >= maxCount)
            {
                recentListings.RecentListings.RemoveAt(maxCount - 1);
            }

            var entry = new RecentListingEntry(listingType, listingId);
            recentListings.RecentListings.Insert(0, entry);
            SaveRecentListings(recentListings);
            return;
        }

        // A listing already in the list keeps its place unless moveToTop is set. If nothing moves,
        // nothing is saved.
        if (moveToTop)
        {
            var entry = recentListings.RecentListings[index];
            recentListings.RecentListings.RemoveAt(index);
            recentListings.RecentListings.Insert(0, entry);
            SaveRecentListings(recentListings);
        }
    }

    public static void RemoveRecentListings(List<RecentListingEntry> listings)
    {
        if (listings.Count() > 0)
        {
            var recentListings = LoadRecentListings();
            listings.ForEach(listing =>
            {
                recentListings.RecentListings.RemoveAll(item => item.ListingType == listing.ListingType && item.ListingId == listing.ListingId);
            });
            SaveRecentListings(recentListings);
        }
    }

    public static void ClearRecentListings()
    {
        SaveRecentListings(new RecentListingStore());
    }

    public static void SaveFilterState(FilterState filterState)
    {
        putstring(StringLookup.GetString(32747), Newtonsoft.Json.JsonConvert.SerializeObject(filterState));
    }

    public static FilterState LoadFilterState()
    {
        FilterState filterState = null;
        try
        {
            filterState = Newtonsoft.Json.JsonConvert.DeserializeObject<FilterState>(getstring(StringLookup.GetString(32747)));
        }
        catch { }

        // Returns null when nothing is stored or the stored value cannot be read, unlike the list
        // stores, which fall back to an empty object.
        return filterState;
    }

    public static void ClearLastPageFilters()
    {
        removekey(StringLookup.GetString(32747));
    }

    public static void ClearIncompleteListing()
    {
        removekey(StringLookup.GetString(32295));
    }

    #endregion

    #region SAVED SEARCHES

    public static SearchStore LoadSavedSearches()
    {
        SearchStore searchStore = null;
        try
        {
            var json = getstring(StringLookup.GetString(32311));
            searchStore = Newtonsoft.Json.JsonConvert.DeserializeObject<SearchStore>(json);
        }
        catch { }

        return searchStore ?? new SearchStore();
    }

    public static void SaveSavedSearches(SearchStore searchStore)
    {
        putstring(StringLookup.GetString(32311), Newtonsoft.Json.JsonConvert.SerializeObject(searchStore));
    }

    /// <summary>
    /// Saves a search as the newest entry, replacing a duplicate if one is found, and returns its
    /// new ID, which is always 1.
    /// </summary>
    public static int SaveSavedSearch(SavedSearch search)
    {
        var index = -1;

        // CreatedDate is always reset to the run time here, so saving a search again makes it look
        // newly created.
        search.LastRunDate = DateTime.UtcNow.ToString(StringLookup.GetString(32261));
        search.CreatedDate = search.LastRunDate;

        var searchStore = LoadSavedSearches();
        var stamp = LoadSearchStamp();

        // When the last run was under 30 seconds ago and the stamped search still has the same
        // query and category, that exact entry is the one replaced. Otherwise the first entry that
        // Similar matches is replaced, if there is one.
        if (stamp != null)
        {
            if (DateTime.UtcNow.Subtract(stamp.RunDate).TotalSeconds < 30d)
            {
                var lastRunSearch = searchStore.SavedSearches.FirstOrDefault(item => item.ID == stamp.Id);
                if (lastRunSearch != null && lastRunSearch.Term == search.Term && lastRunSearch.CategoryId == search.CategoryId)
                {
                    index = searchStore.SavedSearches.FindIndex(item => item.ID == stamp.Id);
                }
            }
        }

        if (index == -1)
        {
            index = searchStore.SavedSearches.FindIndex(item => item.Similar(search));
        }

        if (index >= 0)
        {
            searchStore.SavedSearches.RemoveAt(index);
        }

        // IDs are renumbered on every save: the new search is always 1 and the rest run 2, 3 and
        // so on in list order. An ID held from before this call can therefore point at a different
        // search afterwards, and RemoveSavedSearch matches only on the current ID.
        var nextId = 2;
        searchStore.SavedSearches.ForEach(item => item.ID = nextId++);

        search.ID = 1;
        int searchId = search.ID;

        searchStore.SavedSearches.Insert(0, search);

        // At most 10 searches are kept. The oldest drop off the end after the new one is put at
        // the front.
        if (searchStore.SavedSearches.Count > 10)
        {
            searchStore.SavedSearches.RemoveRange(10, searchStore.SavedSearches.Count - 10);
        }

        SaveSavedSearches(searchStore);
        // The stamp is written after the list is saved, so the 30-second check on the next save
        // refers to ID 1, the search just stored.
        SaveLastSearchRun(searchId, DateTime.UtcNow);

        return searchId;
    }

    public static void RemoveSavedSearch(int searchId)
    {
        var searchStore = LoadSavedSearches();
        var removed = searchStore.SavedSearches.RemoveAll(item => item.ID == searchId);

        if (removed > 0)
        {
            SaveSavedSearches(searchStore);
        }
    }

    public static void ClearSavedSearches()
    {
        SaveSavedSearches(new SearchStore());
    }

    public static void SaveLastSearchRun(int searchId, DateTime runDate)
    {
        var stamp = new SearchStamp() { Id = searchId, RunDate = runDate };
        putstring(StringLookup.GetString(32274), Newtonsoft.Json.JsonConvert.SerializeObject(stamp));
    }

    public static SearchStamp LoadSearchStamp()
    {
        var json = getstring(StringLookup.GetString(32274));

        if (!string.IsNullOrEmpty(json))
        {
            try
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<SearchStamp>(json);
            }
            catch { }
        }

        return null;
    }

    public static void ClearLastQuery()
    {
        removekey(StringLookup.GetString(32353));
    }

    public static void SaveVersionedState(object state)
    {
        putstring(StringLookup.GetString(32427), Newtonsoft.Json.JsonConvert.SerializeObject(state));
    }

    #endregion

    #region APP VERSION

    public static string GetOrCreateDeviceId()
    {
        var deviceId = getstring(StringLookup.GetString(32443));

        if (string.IsNullOrEmpty(deviceId))
        {
            // The ID is made once and kept. Later calls return the stored value until the entry is
            // cleared.
            deviceId = Guid.NewGuid().ToString(StringLookup.GetString(32388));
            putstring(StringLookup.GetString(32443), deviceId);
        }

        return deviceId;
    }

    public static VersionResult GetVersionResult()
    {
        VersionResult versionResult = null;
        var json = getstring(StringLookup.GetString(32386));

        if (!string.IsNullOrEmpty(json))
        {
            try
            {
                versionResult = Newtonsoft.Json.JsonConvert.DeserializeObject<VersionResult>(json);
            }
            catch { }
        }

        return versionResult;
    }

    public static void ClearVersionResult()
    {
        SaveVersionResult(null);
    }

    public static void SaveVersionResult(VersionResult versionResult)
    {
        if (versionResult != null)
        {
            putstring(StringLookup.GetString(32386), Newtonsoft.Json.JsonConvert.SerializeObject(versionResult));
            return;
        }

        // Passing null stores an empty string instead of removing the key. Readers treat empty as
        // absent, so GetVersionResult then returns null.
        putstring(StringLookup.GetString(32386), "");
    }

    public static Config GetConfig()
    {
        Config config = null;
        var json = getstring(StringLookup.GetString(32410));

        if (!string.IsNullOrEmpty(json))
        {
            try
            {
                config = Newtonsoft.Json.JsonConvert.DeserializeObject<Config>(json);
            }
            catch { }
        }

        // If nothing is stored or the stored value cannot be read, defaults are returned. These
        // defaults are not written back to the store.
        if (config == null)
        {
            return CreateDefaultConfig();
        }

        return config;
    }

    public static void SaveConfig(Config config)
    {
        if (config != null)
        {
            putstring(StringLookup.GetString(32410), Newtonsoft.Json.JsonConvert.SerializeObject(config));
            return;
        }

        putstring(StringLookup.GetString(32410), "");
    }

    static Config CreateDefaultConfig()
    {
        return new Config()
        {
            ShowJobsBanner1 = false,
            ShowJobsBanner2 = false,
            ShowJobsBanner3 = true
        };
    }

    #endregion

    #region POPULAR CATEGORIES

    public static RecentCategoriesStore LoadPopularCategories()
    {
        RecentCategoriesStore categories = null;
        try
        {
            var json = getstring(StringLookup.GetString(32492));
            categories = Newtonsoft.Json.JsonConvert.DeserializeObject<RecentCategoriesStore>(json);
        }
        catch { }

        // Can return null. Unlike the other list stores, there is no empty fallback here.
        return categories;
    }

    public static void SavePopularCategories(RecentCategoriesStore categories)
    {
        putstring(StringLookup.GetString(32492), Newtonsoft.Json.JsonConvert.SerializeObject(categories));
    }

    #endregion

    #region USER SETTINGS

    public static int GetLastPagePosition()
    {
        return getint(StringLookup.GetString(32456), -1);
    }

    public static void SetLastPagePosition(int position)
    {
        putint(StringLookup.GetString(32456), position);
    }

    public static int GetDeviceIndex()
    {
        return getint(StringLookup.GetString(24894), -1);
    }

    /// <summary>
    /// The long value is cast down to int, so values outside the int range do not round-trip.
    /// </summary>
    public static void SetDeviceIndex(long deviceIndex)
    {
        putint(StringLookup.GetString(24894), (int)deviceIndex);
    }

    public static bool IsFilterTooltipShown()
    {
        return getint(StringLookup.GetString(24932), 0) != 0;
    }

    public static void SetFilterTooltipShown(bool shown)
    {
        putint(StringLookup.GetString(24932), shown ? 1 : 0);
    }

    public static bool IsRatingDialogShown()
    {
        return getint(StringLookup.GetString(24896), 0) != 0;
    }

    public static void MarkRatingDialogShown()
    {
        putint(StringLookup.GetString(24896), 1);
    }

    public static string GetOrCreateAnalyticsId()
    {
        var analyticsId = getstring(StringLookup.GetString(25002));

        if (string.IsNullOrEmpty(analyticsId))
        {
            analyticsId = Guid.NewGuid().ToString(StringLookup.GetString(25009));
            putstring(StringLookup.GetString(25002), analyticsId);
        }

        return analyticsId;
    }

    public static bool IsProfilePictureOffered()
    {
        return getint(StringLookup.GetString(24979), 0) != 0;
    }

    public static void MarkProfilePictureOffered()
    {
        putint(StringLookup.GetString(24979), 1);
    }

    public static string GetOAuthFullName()
    {
        return getstring(StringLookup.GetString(25087));
    }

    public static void SetOAuthFullName(string fullName)
    {
        putstring(StringLookup.GetString(25087), fullName);
    }

    #endregion

    #region DAY RUN COUNT

    /// <summary>
    /// Counts the distinct UTC days on which this was called and returns that running total.
    /// </summary>
    public static int IncrementUsageDays()
    {
        int prevDay;
        // Days since 1 Jan 2020 in UTC, truncated. For example, 15 days and 23 hours later gives
        // 15, so the count steps at UTC midnight, not at local midnight.
        var now = (int)(DateTime.UtcNow - new DateTime(2020, 1, 1)).TotalDays;
        var previousDays = ReadUsageDays(out prevDay);

        // The count goes up at most once per day number and is written only when it goes up, so
        // later calls on the same day return the stored total unchanged. A stored day of 0 matches
        // only the first day after the base date.
        if (prevDay != now)
        {
            previousDays++;
            prevDay = now;
            WriteUsageDays(previousDays, prevDay);
        }

        return previousDays;
    }

    public static int ReadUsageDays(out int _prevDay)
    {
        // Returns how many distinct days have been counted and, through _prevDay, the day number
        // of the last count. When the entry is empty or does not split into exactly two parts,
        // both are 0. A part that is not an integer makes int.Parse throw, and nothing here
        // catches it.
        var value = getstring(StringLookup.GetString(25023));

        if (!string.IsNullOrEmpty(value))
        {
            var intList = value.Split(':').ToList().Select(v => int.Parse(v)).ToList();

            if (intList.Count() == 2)
            {
                _prevDay = intList[1];
                return intList[0];
            }
        }

        _prevDay = 0;
        return 0;
    }

    public static void WriteUsageDays(int _previousDaysValue, int _prevDay)
    {
        // The stored value holds both numbers in one entry, and ReadUsageDays splits it on ':'
        // into exactly two integers. The format from the lookup must keep that shape, with the
        // total first and the day second.
        putstring(StringLookup.GetString(25023), string.Format(StringLookup.GetString(24971), _previousDaysValue, _prevDay));
    }

    #endregion

    #region STORAGE

    static string getrawstring(string key)
    {
        return store.Get(key, "");
    }

    static void putrawstring(string key, string value)
    {
        store.Set(key, value);
    }

    /// <summary>
    /// Both the key and the value are encoded. A missing or empty value comes back as an empty
    /// string and is never passed to the decoder.
    /// </summary>
    static string getstring(string key)
    {
        var preparedKey = AesCipher.Encrypt(key);
        var value = store.Get(preparedKey, "");
        return string.IsNullOrEmpty(value) ? "" : AesCipher.Decrypt(value);
    }

    static void putstring(string key, string value)
    {
        var preparedKey = AesCipher.Encrypt(key);
        // An empty or null value is stored as an empty string without encoding, which matches the
        // empty check in getstring.
        var preparedValue = string.IsNullOrEmpty(value) ? "" : AesCipher.Encrypt(value);
        store.Set(preparedKey, preparedValue);
    }

    static void removekey(string key)
    {
        var preparedKey = AesCipher.Encrypt(key);
        store.Remove(preparedKey);
    }

    /// <summary>
    /// A missing entry or one that is not an integer gives defaultValue, so the default has to be
    /// one that callers can tell apart from real values.
    /// </summary>
    static int getint(string key, int defaultValue)
    {
        var value = getstring(key);
        int result;

        if (!int.TryParse(value, out result))
        {
            result = defaultValue;
        }

        return result;
    }

    static void putint(string key, int value)
    {
        putstring(key, value.ToString());
    }

    #endregion

    #region DATA

    public class RecentItem
    {
        private long itemId;
        private long timestamp;
        private int count;
        public long ItemId { get { return itemId; } set { itemId = value; } }
        public long Timestamp { get { return timestamp; } set { timestamp = value; } }
        public int Count { get { return count; } set { count = value; } }

        public RecentItem() {
        }
    }

    public class WatchEntry
    {
        private int watchType;
        private long watchId;
        public int WatchType { get { return watchType; } set { watchType = value; } }
        public long WatchId { get { return watchId; } set { watchId = value; } }

        public WatchEntry(int watchType, long watchId) {
            WatchType = watchType;
            WatchId = watchId;
        }
    }

    public class RecentListingEntry
    {
        private int listingType;
        private long listingId;
        public int ListingType { get { return listingType; } set { listingType = value; } }
        public long ListingId { get { return listingId; } set { listingId = value; } }

        public RecentListingEntry(int listingType, long listingId) {
            ListingType = listingType;
            ListingId = listingId;
        }
    }

    public class SearchStamp
    {
        private int id;
        private DateTime runDate;
        public int Id { get { return id; } set { id = value; } }
        public DateTime RunDate { get { return runDate; } set { runDate = value; } }

        public SearchStamp() {
        }
    }

    public class FilterState
    {
        private string filterQuery;
        private int filterSortOrder;
        private int filterPageSize;
        public string FilterQuery { get { return filterQuery; } set { filterQuery = value; } }
        public int FilterSortOrder { get { return filterSortOrder; } set { filterSortOrder = value; } }
        public int FilterPageSize { get { return filterPageSize; } set { filterPageSize = value; } }

        public FilterState() {
        }
    }

    /// <summary>
    /// The store classes create an empty list in their constructors, so a fresh store serializes as
    /// an empty list rather than null.
    /// </summary>
    public class RecentItemStore
    {
        private List<RecentItem> items;
        public List<RecentItem> Items { get { return items; } set { items = value; } }

        public RecentItemStore() {
            Items = new List<RecentItem>();
        }
    }

    /// <summary>
    /// This holds RecentItem entries, with UpdatedAt set at construction. A loaded copy takes the
    /// stored time instead if the JSON contains one.
    /// </summary>
    public class RecentCategoriesStore
    {
        private List<RecentItem> categories;
        private DateTime updatedAt;
        public List<RecentItem> Categories { get { return categories; } set { categories = value; } }
        public DateTime UpdatedAt { get { return updatedAt; } set { updatedAt = value; } }

        public RecentCategoriesStore() {
            Categories = new List<RecentItem>();
            UpdatedAt = DateTime.UtcNow;
        }
    }

    public class WatchStore
    {
        private List<WatchEntry> watches;
        public List<WatchEntry> Watches { get { return watches; } set { watches = value; } }

        public WatchStore() {
            Watches = new List<WatchEntry>();
        }
    }

    public class SearchStore
    {
        private List<SavedSearch> savedSearches;
        public List<SavedSearch> SavedSearches { get { return savedSearches; } set { savedSearches = value; } }

        public SearchStore() {
            SavedSearches = new List<SavedSearch>();
        }
    }

    public class RecentListingStore
    {
        private List<RecentListingEntry> recentListings;
        public List<RecentListingEntry> RecentListings { get { return recentListings; } set { recentListings = value; } }

        public RecentListingStore() {
            RecentListings = new List<RecentListingEntry>();
        }
    }

    public class UserInfo
    {
        private string firstName;
        private string lastName;
        private string email;
        private string phone;
        private string address;
        private bool isVerified;
        private string avatar;
        private bool isPremium;
        private bool isActive;
        public string FirstName { get { return firstName; } set { firstName = value; } }
        public string LastName { get { return lastName; } set { lastName = value; } }
        public string Email { get { return email; } set { email = value; } }
        public string Phone { get { return phone; } set { phone = value; } }
        public string Address { get { return address; } set { address = value; } }
        public bool IsVerified { get { return isVerified; } set { isVerified = value; } }
        public string Avatar { get { return avatar; } set { avatar = value; } }
        public bool IsPremium { get { return isPremium; } set { isPremium = value; } }
        public bool IsActive { get { return isActive; } set { isActive = value; } }

        public UserInfo() {
        }
#if USER_DETAILS
        // Nothing calls it, and UserDetailsBasic holds none of these fields.
        public UserInfo(UserDetailsBasic details) {
            FirstName = details.FirstName;
            LastName = details.LastName;
            Email = details.Email;
            Phone = details.Phone;
            Address = details.Address;
            IsVerified = details.IsVerified;
            Avatar = details.Avatar;
            IsPremium = details.IsPremium;
            IsActive = details.IsActive;
        }
#endif
    }

    public class UserFlags
    {
        private int flags;
        public int Flags { get { return flags; } set { flags = value; } }

        public UserFlags() {
            Flags = 0;
        }
#if USER_DETAILS
        // Nothing calls it, and UserDetailsBasic has no flags.
        public UserFlags(UserDetailsBasic details) {
            Flags = details.Flags;
        }
#endif
    }

    #endregion
}
