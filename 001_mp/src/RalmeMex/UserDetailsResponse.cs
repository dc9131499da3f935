/*
 * Holds a user's full account details: contact and VAT data, telephone verification and
 * restriction state, balance, seller type and whether it is locked, and the linked companies and
 * shared users.
 */
namespace RalmeMex
{
    public class UserDetailsResponse
    {
        public string Username { get; set; }
        public long UserID { get; set; }
        public string AccountType { get; set; }
        public string ProfileImage { get; set; }
        public string Name { get; set; }
        public string Company { get; set; }
        public string Email { get; set; }
        public string VatNumber { get; set; }
        public string Telephone { get; set; }
        public string TelVerified { get; set; }
        public bool TelRestricted { get; set; }
        /// <summary>
        /// Kept as a string rather than a date, so any parsing falls to whoever reads it.
        /// </summary>
        public string TelRestrictedUntil { get; set; }
        public float Balance { get; set; }
        public EPropertySellerType PropertySellerType { get; set; }
        public bool PropertySellerTypeLocked { get; set; }
        public CompanyDetails[] Companies { get; set; }
        public SharedUser[] SharedUsers { get; set; }
    }
}
