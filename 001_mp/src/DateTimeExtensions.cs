/*
 * DateTime extensions that convert between UTC and one fixed time zone, format nullable UTC values
 * in that zone, and count business days while skipping weekends and a fixed list of day-month
 * holidays. The nullable variants pass null straight through.
 */
using System;

internal static class DateTimeExtensions
{
    /// <summary>
    /// Resolved once when the class is first used; if the platform has no zone with this id, the
    /// lookup throws and every member of the class then fails.
    /// </summary>
    static public TimeZoneInfo LocalTimeZone = TimeZoneInfo.FindSystemTimeZoneById("Malta Standard Time");

    /// <summary>
    /// Walks one calendar day at a time in the direction of days, counting only weekdays that are
    /// not holidays; the start date is never counted. For example, a Friday plus 1 lands on Monday,
    /// or on Tuesday when that Monday is listed. Zero returns date unchanged.
    /// </summary>
    static public DateTime AddBusinessDays(this DateTime date, int days)
    {
        var sign = days < 0 ? -1 : 1;
        var d = date;
        while (days != 0)
        {
            d = d.AddDays(sign * 1);
            if (d.DayOfWeek != DayOfWeek.Saturday &&
                d.DayOfWeek != DayOfWeek.Sunday &&
                !d.IsHoliday())
            {
                days -= sign * 1;
            }
        }
        return d;
    }

    static public bool IsHoliday(this DateTime date)
    {
        // Each pair is {day, month}, matched in any year.
        var list = new[] { new [] { 1, 1 }, new[] { 10, 2 }, new[] { 19, 3 }, new[] { 31, 3}, new[] { 01, 5 }, new[] { 7, 6 }, new[] { 29, 6 }, new[] { 15, 8 }, new[] { 8, 09 }, new[] { 21, 09 }, new[] { 8, 12 }, new[] { 13, 12 }, new[] { 25, 12 } };
        foreach ( var holiday in list)
        {
            if(holiday[0] == date.Day && holiday[1] == date.Month)
            {
                return true;
            }
        }
        return false;
    }

    static public DateTime? ToUtcOrNull(this DateTime? date)
    {
        if (date == null)
        {
            return null;
        }
        return date.Value.ToUtc();
    }

    static public DateTime? FromUtcOrNull(this DateTime? date)
    {
        if (date == null)
        {
            return null;
        }
        return date.Value.FromUtc();
    }

    /// <summary>
    /// Treats date as a wall-clock time in LocalTimeZone.
    /// </summary>
    static public DateTime ToUtc(this DateTime date)
    {
        return TimeZoneInfo.ConvertTimeToUtc(date, LocalTimeZone);
    }

    static public DateTime FromUtc(this DateTime date)
    {
        return TimeZoneInfo.ConvertTimeFromUtc(date, LocalTimeZone);
    }

    /// <summary>
    /// Takes the value as UTC and outputs date and time as dd-MM-yyyy HH:mm.
    /// </summary>
    static public string FormatLocalDate(this DateTime? date)
    {
        if(date == null)
        {
            return "";
        }
        return date.Value.FromUtc().ToString("dd-MM-yyyy HH:mm");
    }

    /// <summary>
    /// Returns only the date, as yyyy-MM-dd, after shifting from UTC.
    /// </summary>
    static public string FormatLocalTime(this DateTime? date)
    {
        if (date == null)
        {
            return "";
        }
        return date.Value.FromUtc().ToString("yyyy-MM-dd");
    }
}
