using System.Text.RegularExpressions;

/// <summary>
/// Clean-up of the text that a seller types into a listing.
/// </summary>
internal static class StringExtensions
{
    /// <summary>
    /// The text cut to at most maxLength characters.
    /// </summary>
    static public string ClipToMaxLength(this string text, int maxLength)
    {
        if (text.Length > maxLength)
        {
            return text.Substring(0, maxLength);
        }
        return text;
    }

    /// <summary>
    /// Each run of two or more spaces or tabs becomes one space; line breaks are kept.
    /// </summary>
    static public string RemoveDuplicateWhitespace(this string text)
    {
        return Regex.Replace(text, @"[^\S\r\n]{2,}", " ");
    }
}
