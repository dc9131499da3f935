using System.Text.RegularExpressions;

namespace StringManipulationEx
{
    /// <summary>
    /// Checks on text that the user types.
    /// </summary>
    public static class StringManipulation
    {
        /// <summary>
        /// One "@" with a name before it and a domain with a dot after it, and no spaces, e.g.
        /// "anna@example.com".
        /// </summary>
        public static bool IsValidEmail(string email)
        {
            return email != null && Regex.IsMatch(email.Trim(), @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
        }
    }
}
