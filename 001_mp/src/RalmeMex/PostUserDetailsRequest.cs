/*
 * Carries the account details a client sends for a user: account type, name, company, VAT number
 * and telephone.
 */
namespace RalmeMex
{
    public class PostUserDetailsRequest
    {
        public string AccountType { get; set; }
        public string Name { get; set; }
        public string Company { get; set; }
        public string VatNumber { get; set; }
        public string Telephone { get; set; }
    }
}
