/*
 * Declares shared internal types, so they are visible only inside this assembly. These are a
 * Priority scale, a label-formatting contract and a string key-value store contract. The
 * formatting contract turns prices, dates, ids, enum values and property or vehicle figures into
 * display strings. Last comes a three-way sort order. No implementations appear here, so the
 * behaviour of each member depends on whichever class implements it.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// None through Critical run in sequence from 0 to 4, so their order matches their integer values.
/// Unknown is 99, so a test such as p &gt; Priority.High is true for both Critical and Unknown.
/// </summary>
internal enum Priority : int {
    None = 0,
    Low = 1,
    Medium = 2,
    High = 3,
    Critical = 4,
    Unknown = 99,
}

/// <summary>
/// Most string-returning members end with an optional defaultText parameter, so callers may leave
/// it out.
/// </summary>
internal interface ILabelFormatter {
    string FormatPriceValue(double value);
    string FormatDateOrDefault(string format, DateTime? date = null);
    string FormatAmount(int amount, string defaultText = "");
    string GetCategoryNames(long[] categoryIds, string defaultText = "");
    string ItemConditionLabel(RalmeMex.ItemCondition condition);
    string ValueOrDefault(string value, string defaultText = "");
    string GetTopLevelDomainRegion(string domain);
    string TruncateDescription(string description);
    string GetDoors(int doors, string defaultText = "");
    /// <summary>
    /// With one argument, C# binds EducationLevelLabel(level) to this overload rather than the next
    /// one. An overload that needs no default values filled in wins over one that does. The same
    /// applies to JobTypeLabel.
    /// </summary>
    string EducationLevelLabel(RalmeMex.EEducationLevel level);
    string EducationLevelLabel(RalmeMex.EEducationLevel level, string defaultText = "");
    string EducationLevelLabels(RalmeMex.EEducationLevel[] levels, string defaultText = "");
    string FormatQuantity(int quantity, string defaultText = "");
    string GetFuel(int fuel, string defaultText = "");
    string GetImportedName(int imported, string defaultText = "");
    string JobTypeLabel(RalmeMex.EJobType jobType);
    string JobTypeLabel(RalmeMex.EJobType jobType, string defaultText = "");
    string JobTypeLabels(RalmeMex.EJobType[] jobTypes, string defaultText = "");
    string GetLocalityNames(long[] localityIds, string defaultText = "");
    string FormatDecimalPrice(decimal price, string defaultText = "");
    string FormatSmallPrice(decimal price, string defaultText = "");
    string FormatMilesAndKm(int distance, string defaultText = "");
    /// <summary>
    /// Section and category ids are longs here but ints in GetSectionOrCategoryName. Callers
    /// holding longs must narrow them to use that method.
    /// </summary>
    RalmeMex.PriceFor GetPriceFor(long sectionId, long categoryId);
    string PriceLabel(double price, ObbeRex.PriceLabels labels);
    string GetPropertyBedrooms(int bedrooms, string defaultText = "", bool shortForm = false);
    string GetPropertyFinish(int finish, string defaultText = "");
    string GetPropertyGarden(int garden, string defaultText = "");
    string GetPropertyPool(int pool, string defaultText = "");
    string GetPropertyType(int propertyType, string defaultText = "");
    string GetPropertyTypes(List<int> propertyTypes, string defaultText = "");
    string GetRegionName(long regionId, string defaultText = "");
    string GetRegionNames(long[] regionIds, string defaultText = "");
    string GetIntText(int value, string defaultText = "");
    string SalaryLabel(RalmeMex.ESalaryType salaryType, float minSalary, float maxSalary, string defaultText = "");
    string GetSectionOrCategoryName(int sectionId, int categoryId);
    /// <summary>
    /// When limit is omitted, it is 3.
    /// </summary>
    string JoinLimited(List<string> values, int limit = 3);
    string TruncateTitle(string title);
    RalmeMex.ListingDefinition PrepareListing(RalmeMex.ListingDefinition listing, bool withImages);
    RalmeMex.SignUpData Format(mp.Core.ViewModels.SignUpViewModel model, int step);
    string GetTransmission(int transmission, string defaultText = "");
    string ValueOrEmpty(string value, string defaultText = "");
    string NonEmptyOrFallback(string value, string fallback = "");
    bool IsAllCategories(long[] categoryIds);
    bool IsValidFormat(string value);
    DateTime? ParseDate(string value);
}

/// <summary>
/// Get has no overload without defaultValue, so each read must name its own default.
/// </summary>
internal interface IKeyValueStore {
    int Count();
    void Set(string key, string value);
    string Get(string key, string defaultValue);
    void Remove(string key);
}

/// <summary>
/// Random sits beside the two directions as a third value, 2.
/// </summary>
internal enum SortOrder : int {
    Ascending = 0,
    Descending = 1,
    Random = 2,
}
