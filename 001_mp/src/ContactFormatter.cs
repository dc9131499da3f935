using System.Linq;
using RalmeMex;

/// <summary>
/// Reads the phone details of a listing's contacts for display.
/// </summary>
static class ContactFormatter
{
    /// <summary>
    /// The contact's first non-empty phone number, or "" when it has none; never null.
    /// </summary>
    public static string GetPhone(ContactDetails contact)
    {
        return contact.Telephones?.FirstOrDefault(t => !string.IsNullOrEmpty(t)) ?? "";
    }
}
