/*
 * Turns listing, property, car and job values into display labels, and prepares listing and
 * sign-up data for the server. Most label methods return a caller-supplied default when the value
 * is unset (zero, negative, None or an empty array), and many also do so when the reference cache
 * sp is unavailable. sp is non-null only when the client given to the constructor is a PageLoader.
 * Lists of names are built by looking up each id in sp and joining them with JoinLimited, which
 * shows at most three and adds an overflow count. Wording, separators and format strings come from
 * StringLookup by numeric id.
 */
using System;
using System.Collections.Generic;
using System.Text;

partial class ListingFormatter : ILabelFormatter
{
    IRemoteClient remoteClient;

    /// <summary>
    /// The client passed in decides whether sp has data, because only a PageLoader supplies a
    /// cache.
    /// </summary>
    public ListingFormatter(IRemoteClient client) : base()
    {
        remoteClient = client;
    }

    /// <summary>
    /// Section 2 with category 181 gives Cars. In section 3, categories 246, 247 and 248 give short
    /// let, long let and for sale; for example, 247 − 246 = 1 gives PropertyLongLet. Every other
    /// pair stays Generic.
    /// </summary>
    public RalmeMex.PriceFor GetPriceFor(long section, long category)
    {
        var priceFor = RalmeMex.PriceFor.Generic;

        if ((section == 2) && (category == 181))
        {
            priceFor = RalmeMex.PriceFor.Cars;
        }
        else if (section == 3L)
        {
            switch (category - 246L)
            {
                case 0L:
                    priceFor = RalmeMex.PriceFor.PropertyShortLet;
                    break;
                case 1L:
                    priceFor = RalmeMex.PriceFor.PropertyLongLet;
                    break;
                case 2L:
                    priceFor = RalmeMex.PriceFor.PropertyForSale;
                    break;
                default:
                    break;
            }
        }
        return priceFor;
    }

    /// <summary>
    /// Input meaning all categories gives the default. Otherwise each id is looked up and at most
    /// three names are shown. When sp is null the result is an empty string, not the default.
    /// </summary>
    public string GetCategoryNames(long[] categories, string defaultValue = "")
    {
        if (IsAllCategories(categories))
        {
            return defaultValue;
        }

        var names = new List<string>();
        if (sp != null)
        {
            foreach (long categoryId in categories)
            {
                var name = sp.GetCategoryName(categoryId);
                names.Add(name);
            }
        }
        return JoinLimited(names, 3);
    }

    /// <summary>
    /// An empty array or the single id -1 both mean every category. A -1 mixed with other ids does
    /// not.
    /// </summary>
    public bool IsAllCategories(long[] categories)
    {
        if (categories.Length == 0 || (categories.Length == 1 && categories[0] == -1))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Keeps the first 80 characters, so an 81-character title loses its last one.
    /// </summary>
    public string TruncateTitle(string title)
    {
        if (title.Length> 80)
        {
            return title.Substring(0, 80);
        }

        return title;
    }

    /// <summary>
    /// Cuts descriptions to 20000 characters, the same way titles are cut.
    /// </summary>
    public string TruncateDescription(string description)
    {
        if (description.Length > 20000)
        {
            return description.Substring(0, 20000);
        }
        return description;

    }

    /// <summary>
    /// Any, and any value not listed, give an empty label.
    /// </summary>
    public string ItemConditionLabel(RalmeMex.ItemCondition condition)
    {
        switch (condition)
        {
            case RalmeMex.ItemCondition.Any:
                return "";
            case RalmeMex.ItemCondition.NA:
                return StringLookup.GetString(31256);
            case RalmeMex.ItemCondition.Used:
                return StringLookup.GetString(31337);
            case RalmeMex.ItemCondition.New:
                return StringLookup.GetString(31348);
            default:
                break;
        }
        return "";
    }

    /// <summary>
    /// Prices at or below 0.001 give an empty label. Otherwise the formatted value and the text
    /// from AppHelpers.GetPriceLabel fill the format string.
    /// </summary>
    public string PriceLabel(double price, ObbeRex.PriceLabels labels)
    {
        if (price > .001)
        {
            return string.Format(StringLookup.GetString(31344), FormatPriceValue(price), AppHelpers.GetPriceLabel(labels));
        }
        return "";
    }

    /// <summary>
    /// Returns the value unless it is null or empty. ValueOrEmpty and NonEmptyOrFallback behave the
    /// same way.
    /// </summary>
    public string ValueOrDefault(string value, string defaultValue = "")
    {
        if (!string.IsNullOrEmpty(value))
        {
            return value;
        }
        return defaultValue;
    }

    public string ValueOrEmpty(string value, string defaultValue = "")
    {
        if (!string.IsNullOrEmpty(value))
        {
            return value;
        }
        return defaultValue;
    }

    public string NonEmptyOrFallback(string value, string fallback = "")
    {
        if (!string.IsNullOrEmpty(value))
        {
            return value;
        }
        return fallback;
    }

    public string GetPropertyType(int propertyType, string defaultValue = "")
    {
        string text = defaultValue;
        if (propertyType > 0 && sp != null)
        {
            text = sp.GetPropertyType(propertyType);
        }
        return text;
    }

    /// <summary>
    /// Shows the first type's name and, when more types follow, a suffix formatted with how many
    /// more there are; three types give the first name plus the suffix with 2. The first lookup
    /// uses an empty default, so a non-positive first id leaves only the suffix or nothing.
    /// </summary>
    public string GetPropertyTypes(List<int> propertyTypes, string defaultValue = "")
    {
        string text = defaultValue;
        if (propertyTypes.Count > 0 && sp != null)
        {
            text = GetPropertyType(propertyTypes[0]);
            if (propertyTypes.Count > 1)
            {
                text += string.Format(StringLookup.GetString(31352), propertyTypes.Count - 1);
            }
        }
        return text;
    }

    /// <summary>
    /// The suffix is appended only when a name was looked up. The default is returned without it.
    /// </summary>
    public string GetPropertyBedrooms(int bedrooms, string defaultValue = "", bool addSuffix = false)
    {
        string text = defaultValue;
        if (bedrooms > 0 && sp != null)
        {
            text = sp.GetPropertyBedrooms(bedrooms);
            if (addSuffix)
            {
                text += StringLookup.GetString(31308);
            }
        }
        return text;
    }

    public string GetPropertyFinish(int finish, string defaultValue = "")
    {
        string text = defaultValue;
        if (finish > 0 && sp != null)
        {
            text = sp.GetPropertyFinish(finish);
        }
        return text;
    }

    public string GetPropertyGarden(int garden, string defaultValue = "")
    {
        var text = defaultValue;
        if (garden > 0 && sp != null)
        {
            text = sp.GetPropertyGarden(garden);
        }
        return text;
    }

    public string GetPropertyPool(int pool, string defaultValue = "")
    {
        var text = defaultValue;
        if (pool > 0 && sp != null)
        {
            text = sp.GetPropertyPool(pool);
        }
        return text;
    }

    /// <summary>
    /// An empty array gives the default, but a non-empty array with sp null gives an empty string.
    /// Non-positive ids are skipped, and an id that sp can't resolve adds a null name.
    /// </summary>
    public string GetLocalityNames(long[] localities, string defaultValue = "")
    {
        var names = new List<string>();
        string text = "";
        if (localities.Length > 0)
        {
            if (sp != null)
            {
                foreach (long localityId in localities)
                {
                    if (localityId > 0)
                    {
                        names.Add(sp.GetLocality(localityId)?.Name);
                    }
                }
                text = JoinLimited(names, 3);
            }
        }
        else
        {
            text = defaultValue;
        }
        return text;
    }

    /// <summary>
    /// Follows the same rules as GetLocalityNames, applied to regions.
    /// </summary>
    public string GetRegionNames(long[] regions, string defaultValue = "")
    {
        var names = new List<string>();
        string text = "";
        if (regions.Length > 0)
        {
            if (sp != null)
            {
                foreach (long regionId in regions)
                {
                    if (regionId > 0)
                    {
                        names.Add(sp.GetRegion(regionId)?.Name);
                    }
                }
                text = JoinLimited(names, 3);
            }
        }
        else
        {
            text = defaultValue;
        }
        return text;
    }

    /// <summary>
    /// A region that sp can't find yields null, not the default.
    /// </summary>
    public string GetRegionName(long regionId, string defaultValue = "")
    {
        string text = defaultValue;
        if (regionId > 0 && sp != null)
        {
            text = sp.GetRegion(regionId)?.Name;
        }
        return text;
    }

    /// <summary>
    /// Appends the items with the looked-up separator between them. Once limit items are in, it
    /// adds the overflow text formatted with the remaining count and stops; for example, five names
    /// with limit 3 give the first three joined, then the overflow text with 2. The separator is
    /// skipped while the text is still empty, so leading empty items add no separator.
    /// </summary>
    public string JoinLimited(List<string> items, int limit = 3)
    {
        int count = 0;
        string text = "";
        foreach (var item in items)
        {
            if (count >= limit)
            {
                text += string.Format(StringLookup.GetString(31306), items.Count - count);
                break;
            }
            if (text != "")
            {
                text += StringLookup.GetString(31324);
            }
            text += item;
            count++;
        }
        return text;
    }

    /// <summary>
    /// Zero is a valid fuel value here because the check is &gt; -1. The same holds for
    /// transmission and imported, whereas doors, bedrooms and the other property values need a
    /// positive number.
    /// </summary>
    public string GetFuel(int fuel, string defaultValue = "")
    {
        string text = defaultValue;
        if (fuel > -1 && sp != null)
        {
            text = sp.GetFuel(fuel);
        }
        return text;
    }

    public string GetTransmission(int transmission, string defaultValue = "")
    {
        var text = defaultValue;
        if (transmission > -1 && sp != null)
        {
            text = sp.GetTransmission(transmission);
        }
        return text;
    }

    public string GetDoors(int doors, string defaultValue = "")
    {
        var text = defaultValue;
        if (doors > 0 && sp != null)
        {
            text = sp.GetDoors(doors);
        }
        return text;
    }

    public string GetIntText(int value, string defaultValue = "")
    {
        if (value > 0)
        {
            return value.ToString();
        }
        return defaultValue;
    }

    /// <summary>
    /// The second format argument is the distance divided by 1.6 and truncated, so 100 gives 62. A
    /// zero or negative distance gives the default.
    /// </summary>
    public string FormatMilesAndKm(int distance, string defaultValue = "")
    {
        int converted = (int)(distance / 1.6);
        if (distance > 0)
        {
            return string.Format(StringLookup.GetString(31321), distance, converted);
        }
        return defaultValue;
    }

    public string FormatQuantity(int quantity, string defaultValue = "")
    {
        if (quantity > 0)
        {
            return string.Format(StringLookup.GetString(31414), quantity);
        }
        return defaultValue;
    }

    /// <summary>
    /// Only prices above 0.01 are formatted, using French culture and at most one decimal, so 12.34
    /// becomes 12,3.
    /// </summary>
    public string FormatDecimalPrice(decimal price, string defaultValue = "")
    {
        var text = defaultValue;
        if (price > 1E-2M)
        {
            text = price.ToString("#0.#", System.Globalization.CultureInfo.GetCultureInfo("fr-FR"));
        }
        return text;
    }

    /// <summary>
    /// PriceCeiling bounds FormatSmallPrice, and PriceFloor is the lowest price FormatPriceValue
    /// will show.
    /// </summary>
    public static readonly decimal PriceCeiling = 1000000000M;
    public static readonly decimal PriceFloor = 0.01M;

    /// <summary>
    /// Prices below the ceiling, including zero and negatives, get UK grouping and two decimals, so
    /// 1234.5 gives 1,234.50. At or above the ceiling the default is returned.
    /// </summary>
    public string FormatSmallPrice(decimal price, string defaultValue = "")
    {
        var text = defaultValue;
        if (price < PriceCeiling)
        {
            text = price.ToString("#,##0.00", System.Globalization.CultureInfo.GetCultureInfo("en-GB"));
        }
        return text;
    }

    public string GetImportedName(int imported, string defaultValue = "")
    {
        string text = defaultValue;
        if (imported > -1 && sp != null)
        {
            text = sp.GetImported(imported);
        }
        return text;
    }

    /// <summary>
    /// Maps each level to its text, with Undefined and unknown values sharing one label. Unlike the
    /// wrapper below, it does not need sp.
    /// </summary>
    public string GetEducationLabel(RalmeMex.EEducationLevel level)
    {
        switch (level)
        {
            case RalmeMex.EEducationLevel.None:
                return StringLookup.GetString(31373);
            case RalmeMex.EEducationLevel.Bachelors:
                return StringLookup.GetString(31368);
            case RalmeMex.EEducationLevel.HigherOrSecondary:
                return StringLookup.GetString(31390);
            case RalmeMex.EEducationLevel.PostGrad:
                return StringLookup.GetString(31466);
            case RalmeMex.EEducationLevel.Vocational:
                return StringLookup.GetString(31484);
            case RalmeMex.EEducationLevel.Undefined:
            default:
                return StringLookup.GetString(31425);
        }
    }

    /// <summary>
    /// None or a missing sp gives the default. Every other level, including Undefined, gets its
    /// label.
    /// </summary>
    public string EducationLevelLabel(RalmeMex.EEducationLevel level, string defaultValue = "")
    {
        string text = defaultValue;
        if (level != RalmeMex.EEducationLevel.None && sp != null)
        {
            text = GetEducationLabel(level);
        }
        return text;
    }

    /// <summary>
    /// Each level is labelled with an empty default, so None adds an empty entry that still counts
    /// toward the three shown.
    /// </summary>
    public string EducationLevelLabels(RalmeMex.EEducationLevel[] levels, string defaultValue = "")
    {
        var labels = new List<string>();

        string text = defaultValue;
        if (levels.Length > 0)
        {
            foreach (var level in levels)
            {
                labels.Add(EducationLevelLabel(level));
            }
            text = JoinLimited(labels, 3);
        }
        return text;
    }

    public string JobTypeLabel(RalmeMex.EJobType jobType)
    {
        switch (jobType)
        {
            case RalmeMex.EJobType.Contract:
                return StringLookup.GetString(31437);
            case RalmeMex.EJobType.FullTime:
                return StringLookup.GetString(31444);
            case RalmeMex.EJobType.PartTime:
                return StringLookup.GetString(31450);
            case RalmeMex.EJobType.StudentPlacement:
                return StringLookup.GetString(32032);
            case RalmeMex.EJobType.Temporary:
                return StringLookup.GetString(32062);
            case RalmeMex.EJobType.NotSpecified:
            default:
                return StringLookup.GetString(32004);
        }
    }

    /// <summary>
    /// A call with one argument resolves to the one-argument overload, so this method is reached
    /// only with an explicit default, as JobTypeLabels passes. For the same reason its inner call
    /// goes to that overload rather than back here. NotSpecified or a missing sp gives the default.
    /// </summary>
    public string JobTypeLabel(RalmeMex.EJobType jobType, string defaultValue = "")
    {
        string text = defaultValue;
        if (jobType != RalmeMex.EJobType.NotSpecified && sp != null)
        {
            text = JobTypeLabel(jobType);
        }
        return text;
    }

    public string JobTypeLabels(RalmeMex.EJobType[] jobTypes, string defaultValue = "")
    {
        var labels = new List<string>();

        string text = defaultValue;
        if (jobTypes.Length > 0)
        {
            foreach (var jobType in jobTypes)
            {
                labels.Add(JobTypeLabel(jobType, ""));
            }
            text = JoinLimited(labels, 3);
        }
        return text;
    }

    public string FormatAmount(int amount, string defaultValue = "")
    {
        string text = defaultValue;
        if (amount > 0)
        {
            text = string.Format(StringLookup.GetString(32000), amount);
        }
        return text;
    }

    /// <summary>
    /// Negotiable and Attractive use fixed text, and Range fills in both bounds. None, or any other
    /// type, keeps the default.
    /// </summary>
    public string SalaryLabel(RalmeMex.ESalaryType salaryType, float salaryFrom, float salaryTo, string defaultValue = "")
    {
        string text = defaultValue;
        switch (salaryType)
        {
            case RalmeMex.ESalaryType.Negotiable:
                text = StringLookup.GetString(32018);
                    break;
                case RalmeMex.ESalaryType.Attractive:
                    text = StringLookup.GetString(32103);
                    break;
                case RalmeMex.ESalaryType.Range:
                    text = string.Format(StringLookup.GetString(32108), salaryFrom, salaryTo);
                    break;
                case RalmeMex.ESalaryType.None:
                    break;
                }
                return text;
            }

            /// <summary>
            /// Takes the part of the host from the last occurrence of a looked-up marker to its
            /// end, lowercases it and maps it to a region text. A host without the marker, or with
            /// an unlisted suffix, gets the same text as the first branch.
            /// </summary>
            public string GetTopLevelDomainRegion(string host)
            {
                int index = host.LastIndexOf(StringLookup.GetString(32065));
                string suffix = index >= 0 ? host.Substring(index, host.Length - index).ToLower() : "";
                if ((suffix == StringLookup.GetString(32079)) || (suffix == StringLookup.GetString(32075)))
                {
                    return StringLookup.GetString(32089);
                }
                else if (suffix == StringLookup.GetString(32086))
                {
                    return StringLookup.GetString(32174);
                }
                else if (suffix == StringLookup.GetString(32082))
                {
                    return StringLookup.GetString(32180);
                }
                else if (suffix == StringLookup.GetString(32094))
                {
                    return StringLookup.GetString(32186);
                }
                return StringLookup.GetString(32089);

            }

            /// <summary>
            /// Prices below PriceFloor give an empty string. A price under 100 whose first two
            /// decimals are not both zero uses the first format, and every other price uses the
            /// second. For example, 12.5 gives 1250 ≠ 1200 and takes the first format; 12.004 gives
            /// 1200 = 1200 and takes the second; 150.75 takes the second because it is not under
            /// 100.
            /// </summary>
            public string FormatPriceValue(double price)
            {
                long whole = (long)price;
                if (price < (double)PriceFloor)
                {
                    return "";
                }
                if ((price < 100) && ((long)(price * 100) != whole * 100))
                {
                    return string.Format(StringLookup.GetString(32143), price);
                }
                return string.Format(StringLookup.GetString(32148), price);
            }

            /// <summary>
            /// Regex.Match succeeds on a match anywhere in the value unless the pattern itself is
            /// anchored.
            /// </summary>
            public bool IsValidFormat(string value)
            {
                var pattern = StringLookup.GetString(32153);
                var match = System.Text.RegularExpressions.Regex.Match(value, pattern);
                return match.Success ? true : false;
            }


            public string GetSectionOrCategoryName(int section, int category)
            {
                var text = "";
                if (sp != null)
                {
                    text = sp.GetSectionOrCategory(section, category);
                }
                return text;
            }

            /// <summary>
            /// Uses the parsed date first, then the fallback. When neither is available the result
            /// is empty.
            /// </summary>
            public string FormatDateOrDefault(string dateText, DateTime? fallback = null)
            {
                var date = ParseDate(dateText);
                if (date != null)
                {
                    return date.Value.FormatRelative(true);
                }
                else if (fallback != null)
                {
                    return fallback.Value.FormatRelative(true);
                }
                return "";
            }

            /// <summary>
            /// Parsing follows the current culture, and unparseable, null or empty text gives null.
            /// </summary>
            public DateTime? ParseDate(string dateText)
            {
                if (DateTime.TryParse(dateText, out var date))
                {
                    return date;
                }
                return null;
            }


    // The reference data that the labels read; it belongs to the page loader.
    mp.Core.Models.ICache sp
    {
        // This is null when the client is not a PageLoader or has no cache. Each use of sp above
        // is guarded by a null check.
        get { return (remoteClient as PageLoader)?.Cache; }
    }

    /// <summary>
    /// Interface callers get the label directly, without the None and sp checks that
    /// EducationLevelLabel applies.
    /// </summary>
    string ILabelFormatter.EducationLevelLabel(RalmeMex.EEducationLevel level)
    {
        return GetEducationLabel(level);
    }

    /// <summary>
    /// A copy of the listing with the title and description cut to their limits; without images
    /// the copy carries none, so the photos can be uploaded on their own.
    /// </summary>
    public RalmeMex.ListingDefinition PrepareListing(RalmeMex.ListingDefinition listing, bool withImages)
    {
        // A JSON round trip makes an independent copy, so truncating the text and dropping the
        // images leave the caller's listing unchanged. Only the members Json.NET serializes carry
        // over.
        var copy = Newtonsoft.Json.JsonConvert.DeserializeObject<RalmeMex.ListingDefinition>(Newtonsoft.Json.JsonConvert.SerializeObject(listing));
        copy.Title = TruncateTitle(copy.Title);
        copy.Description = TruncateDescription(copy.Description);
        if (!withImages)
        {
            copy.Images = null;
        }
        return copy;
    }

    /// <summary>
    /// The sign-up form as the server takes it, for the given step.
    /// </summary>
    public RalmeMex.SignUpData Format(mp.Core.ViewModels.SignUpViewModel model, int step)
    {
        // Copies the form fields one to one and tags them with the step. No validation happens
        // here.
        return new RalmeMex.SignUpData
        {
            Name = model.Name,
            Email = model.Email,
            Telephone = model.Telephone,
            Username = model.Username,
            Password = model.Password,
            Company = model.Company,
            IsBusiness = model.IsBusiness,
            Step = step
        };
    }
}
