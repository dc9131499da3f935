/*
 * Produces a URL-encoded count of whole minutes from a fixed base time to now in UTC, e.g. a day
 * later gives 1440.
 */
using System;
using System.Net;

class TimestampHelper
{
    public static string GetTimestampToken()
    {
        DateTime current_time = DateTime.UtcNow;
        DateTime base_time = new DateTime(2000, 1, 1);
        string count = ((int)(current_time - base_time).TotalMinutes).ToString().Trim();
        return WebUtility.UrlEncode(count);
    }
}
