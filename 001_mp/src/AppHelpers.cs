/*
 * Static helpers for price-plan rules, price-unit conversion, category membership, relative dates,
 * phone-number extraction and lenient parsing. Plan ids from AppConstants choose the price options
 * and the default label, and ConvertPrice rescales a price between those labels through a per-day
 * rate. Several results depend on strings fetched from StringLookup by number, so their exact text
 * is whatever that table holds. The parse helpers fall back to a default when text does not parse.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal class AppHelpers
{
    /// <summary>
    /// IsPrimaryCategory reads this list; three lookup entries also appear in SecondaryCategories,
    /// so a category can belong to both.
    /// </summary>
    public static string[] PrimaryCategories = new string[]
    {
        StringLookup.GetString(26955),
        StringLookup.GetString(26966),
        StringLookup.GetString(26960),
        StringLookup.GetString(26971),
        StringLookup.GetString(27046),
        StringLookup.GetString(27041)
    };

    public static string[] SecondaryCategories = new string[]
    {
        StringLookup.GetString(26971),
        StringLookup.GetString(27046),
        StringLookup.GetString(27041),
        StringLookup.GetString(27051)
    };

    /// <summary>
    /// Considers only entries containing lookup string 26908, splits each on '=', and returns
    /// parts[1] of the first entry whose key matches exactly. Returns an empty string when nothing
    /// matches. Every element must be a string, or the foreach cast throws.
    /// </summary>
    public static string GetSettingValue(Array settings, string key)
    {
        foreach (string setting in settings)
        {
            if (setting.Contains(StringLookup.GetString(26908)))
            {
                var parts = setting.Split('=');
                if (parts[0] == key)
                {
                    return parts[1];
                }
            }
        }
        return "";
    }

    public static bool HasPriceOptions(long attributeId)
    {
        return GetPriceOptions(attributeId).Count > 0;
    }

    /// <summary>
    /// Only two plan ids yield options. WeekMonthPlanId gives keys 2 and 3 (per week, per month),
    /// and DayWeekPlanId gives keys 1 and 2 (per day, per week). Any other id returns an empty
    /// dictionary, which makes HasPriceOptions false.
    /// </summary>
    public static Dictionary<int, string> GetPriceOptions(long attributeId)
    {
        var options = new Dictionary<int, string>();
        if (attributeId == AppConstants.WeekMonthPlanId)
        {
            options.Add(2, GetPriceLabel(ObbeRex.PriceLabels.PerWeek));
            options.Add(3, GetPriceLabel(ObbeRex.PriceLabels.PerMonth));
        }
        else if (attributeId == AppConstants.DayWeekPlanId)
        {
            options.Add(1, GetPriceLabel(ObbeRex.PriceLabels.PerDay));
            options.Add(2, GetPriceLabel(ObbeRex.PriceLabels.PerWeek));
        }
        return options;
    }

    /// <summary>
    /// Uses the label's integer value as the key into PriceLabelOptions; returns empty when no
    /// entry matches.
    /// </summary>
    public static string GetPriceLabel(ObbeRex.PriceLabels label)
    {
        return GetSettingValue(AppConstants.PriceLabelOptions, ((int)label).ToString());
    }

    public static ObbeRex.PriceLabels GetPriceLabelForProduct(long attributeId)
    {
        if (attributeId == AppConstants.WeekMonthPlanId)
        {
            return ObbeRex.PriceLabels.PerMonth;
        }
        if (attributeId == AppConstants.DayWeekPlanId)
        {
            return ObbeRex.PriceLabels.PerWeek;
        }
        return ObbeRex.PriceLabels.None;
    }

    /// <summary>
    /// Length of each unit in days. A month is 365/12 ≈ 30.42 days, and None or any other label
    /// counts as one day.
    /// </summary>
    private static double GetDaysPerLabel(ObbeRex.PriceLabels label)
    {
        switch (label)
        {
            case ObbeRex.PriceLabels.PerDay:
                return 1d;
            case ObbeRex.PriceLabels.PerWeek:
                return 7d;
            case ObbeRex.PriceLabels.PerMonth:
                return 365d / 12d;
            default:
                return 1d;
        }
    }

    /// <summary>
    /// Goes through a per-day rate: price × days(to) / days(from). For example, 70 per week to per
    /// day is 70 × 1 / 7 = 10. Likewise, 10 per day to per month is 10 × 30.4167 ≈ 304.17, rounded
    /// to 304. Math.Round rounds halves to even, so 2.5 becomes 2.
    /// </summary>
    public static double ConvertPrice(double price, ObbeRex.PriceLabels fromLabel, ObbeRex.PriceLabels toLabel, bool round = true)
    {
        double result = price * GetDaysPerLabel(toLabel) / GetDaysPerLabel(fromLabel);
        if (round)
        {
            result = (int)Math.Round(result);
        }
        return result;
    }

    /// <summary>
    /// True only for the second tier in the special category with flag false.
    /// </summary>
    public static bool IsPlanEligible(long tierId, long categoryId, bool flag)
    {
        return tierId == AppConstants.SecondTierId && categoryId == AppConstants.SpecialCategoryId && !flag;
    }

    /// <summary>
    /// Tier three with flag false; categoryId is not consulted.
    /// </summary>
    public static bool IsMonthlyUnpaid(long tierId, long categoryId, bool flag)
    {
        return tierId == AppConstants.ThirdTierId && !flag;
    }

    /// <summary>
    /// Only the tier matters; categoryId and flag are ignored.
    /// </summary>
    public static bool IsDailyPlan(long tierId, long categoryId, bool flag)
    {
        return tierId == AppConstants.FirstTierId;
    }

    /// <summary>
    /// Returns the suffix starting at the last occurrence of lookup string 26906, including that
    /// string, or empty when it does not occur.
    /// </summary>
    public static string GetFileExtension(string fileName)
    {
        int index = fileName.LastIndexOf(StringLookup.GetString(26906));
        if (index >= 0)
        {
            return fileName.Substring(index, fileName.Length - index);
        }
        return string.Empty;
    }

    public static bool IsSecondaryCategory(string category)
    {
        return SecondaryCategories.Contains(category);
    }

    public static bool IsPrimaryCategory(string category)
    {
        return PrimaryCategories.Contains(category);
    }

    /// <summary>
    /// Compares with the current UTC time, so date is treated as UTC. A date on the same calendar
    /// day returns lookup 26904. Otherwise the whole days are counted and integer-divided by 7 or
    /// 365, so 20 days gives 2 and 400 days gives 1.
    /// </summary>
    public static string GetTimeAgo(DateTime date)
    {
        var now = DateTime.UtcNow;
        if (now.Date == date.Date)
        {
            return StringLookup.GetString(26904);
        }

        int days = (int)(now - date).TotalDays;
        // A date on an earlier calendar day but under 24 hours ago gives 0 whole days, such as
        // 23:00 yesterday seen at 01:00 today; bumping the count to 1 avoids a zero count.
        if (days == 0)
        {
            days++;
        }

        if (days < 7)
        {
            return string.Format(StringLookup.GetString(26978), days);
        }
        if (days < 365)
        {
            return string.Format(StringLookup.GetString(26985), days / 7);
        }
        return string.Format(StringLookup.GetString(26992), days / 365);
    }

    /// <summary>
    /// Null, empty, non-numeric or out-of-range text returns defaultValue.
    /// </summary>
    public static int ParseIntOrDefault(string value, int defaultValue = 0)
    {
        int result;
        if (!int.TryParse(value, out result))
        {
            result = defaultValue;
        }
        return result;
    }

    public static long ParseLongOrDefault(string value, long defaultValue = 0)
    {
        long result;
        if (!long.TryParse(value, out result))
        {
            result = defaultValue;
        }
        return result;
    }

    /// <summary>
    /// The first pass keeps '+', '-' and digits, and turns each run of other characters into one
    /// lookup-26951 separator. The second pass splits on spaces and joins parts until
    /// IsValidPhoneNumber accepts the joined text, so a number written in groups is rebuilt.
    /// Trailing parts that never form a valid number are dropped.
    /// </summary>
    public static void SplitPhoneNumbers(string text, out List<string> numbers)
    {
        numbers = new List<string>();
        var cleaned = "";
        var separated = false;

        foreach (var c in text)
        {
            if (c == '+' || c == '-' || (c >= '0' && c <= '9'))
            {
                cleaned += c.ToString();
                separated = false;
            }
            else if (!separated)
            {
                cleaned += StringLookup.GetString(26951);
                separated = true;
            }
        }

        var candidate = "";
        foreach (var part in cleaned.Split(' '))
        {
            candidate += part;
            if (IsValidPhoneNumber(candidate))
            {
                // Replaces the first two characters of a number starting with lookup 26949 by
                // lookup 26946.
                if (candidate.StartsWith(StringLookup.GetString(26949)))
                {
                    candidate = StringLookup.GetString(26946) + candidate.Substring(2);
                }
                numbers.Add(candidate);
                candidate = "";
            }
        }
    }

    /// <summary>
    /// Strips one character when the number starts with lookup 26944, then two when it starts with
    /// lookup 26958, and both checks can apply. With a stripped prefix, 11 remaining characters are
    /// valid; without one, exactly 8 are. '-' counts toward the length.
    /// </summary>
    public static bool IsValidPhoneNumber(string number)
    {
        var hasPrefix = false;
        if (number.StartsWith(StringLookup.GetString(26944)))
        {
            number = number.Substring(1);
            hasPrefix = true;
        }
        if (number.StartsWith(StringLookup.GetString(26958)))
        {
            number = number.Substring(2);
            hasPrefix = true;
        }
        return (hasPrefix && number.Length == 11) || (!hasPrefix && number.Length == 8);
    }

    /// <summary>
    /// Same behaviour as ParseLongOrDefault, except the fallback must be given.
    /// </summary>
    public static long ParseLongWithFallback(string value, long fallback)
    {
        long result;
        if (!long.TryParse(value, out result))
        {
            result = fallback;
        }
        return result;
    }

    public static bool ParseBoolOrDefault(string value, bool defaultValue)
    {
        bool result;
        if (!bool.TryParse(value, out result))
        {
            result = defaultValue;
        }
        return result;
    }

    /// <summary>
    /// Each comma-separated part parses on its own, and a failing part becomes fallback. So "1,x,3"
    /// gives [1, 0, 3], and an empty string gives the single element [fallback].
    /// </summary>
    public static List<long> ParseLongList(string text, long fallback = 0)
    {
        return text.Split(',')
            .Select(part => long.TryParse(part, out var value) ? value : fallback)
            .ToList();
    }
}
