/*
 * Decides, ignoring case, whether a text contains any whole word from a search query.
 */
using System;
using System.Collections.Generic;

internal class SearchMatcher
{
    /// <summary>
    /// Splits on single spaces and drops blanks, and an empty query matches everything. For
    /// example, "Red car" matches "a red bike", but "car" does not match "cars".
    /// </summary>
    public static bool MatchesAnyWord(string query, string text)
    {
        query = query.ToLower();
        text = text.ToLower();

        var textWords = new List<string>(text.Split(' '));
        var queryWords = new List<string>(query.Split(' '));

        textWords.RemoveAll(word => string.IsNullOrWhiteSpace(word));
        queryWords.RemoveAll(word => string.IsNullOrWhiteSpace(word));

        if (queryWords.Count == 0)
        {
            return true;
        }

        foreach (var word in textWords)
        {
            if (queryWords.Contains(word))
            {
                return true;
            }
        }
        return false;
    }
}
