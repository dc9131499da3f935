/*
 * Extension helpers that format DateTime values as display text and parse or collect simple
 * values. Every date pattern and the culture name come from StringLookup by number, so changing
 * the printed form means changing those looked-up strings. FormatDate and FormatTime both go
 * through FormatWithCulture.
 */
using System;
using System.Linq;
using System.Text;

static class ConversionExtensions
{

    /// <summary>
    /// Chooses one of four looked-up patterns by how far date lies from now. ToLocalTime treats an
    /// Unspecified-kind date as UTC and shifts it, but leaves a Local one unchanged.
    /// </summary>
    public static string FormatRelative(this System.DateTime date, bool includeTime)
    {
        System.DateTime now;
        string result;
        now = System.DateTime.Now.ToLocalTime();
        date = date.ToLocalTime();
        // A date on the same calendar day returns here, so includeTime has no effect for it.
        if (date.Date == now.Date)
        {
            result = date.ToString(StringLookup.GetString(25156));
            return result;
        }
        // For example, a date 3 days back gives 3, which is at most 6, while 6 days and 1 hour
        // back gives about 6.04 and falls to the year check. A future date on another day gives a
        // negative value and also takes this branch.
        if (((now - date).TotalDays <= 6d))
            result = date.ToString(StringLookup.GetString(25166));
        else
            if ((now.Year == date.Year))
            result = date.ToString(StringLookup.GetString(25162));
        else
            result = date.ToString(StringLookup.GetString(25171));
        if (includeTime)
        {
            result = (result + (StringLookup.GetString(25255) + date.ToString(StringLookup.GetString(25156))));
        }

        return result;
    }
    public static void AddIfMissing<T>(this System.Collections.Generic.List<T> list, T item)
    {
        if (!list.Contains(item))
            list.Add(item);
    }
    public static int ParseIntOrDefault(this string text, int defaultValue)
    {
        int parsed;
        // Null, empty, malformed or out-of-range text makes TryParse fail, so defaultValue is
        // returned.
        if (int.TryParse(text, out parsed))
            return parsed;
        else
            return defaultValue;
    }
    public static float ParseFloatOrDefault(this string text, float defaultValue)
    {
        float parsed;
        if (float.TryParse(text, out parsed))
            return parsed;
        else
            return defaultValue;
    }
    public static string FormatDate(this System.DateTime date)
    {
        return date.FormatWithCulture(StringLookup.GetString(25253));
    }
    public static string FormatTime(this System.DateTime date)
    {
        return date.FormatWithCulture(StringLookup.GetString(25251));
    }
    public static string FormatWithCulture(this System.DateTime date, string format)
    {
        System.Globalization.CultureInfo culture;
        System.IFormatProvider provider;
        // A new culture is built on every call, which fixes the output to that culture whatever
        // the device culture is.
        culture = System.Globalization.CultureInfo.CreateSpecificCulture(StringLookup.GetString(25249));
        provider = culture;
        return date.ToString(format, provider);
    }
}
