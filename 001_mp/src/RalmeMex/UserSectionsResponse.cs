/*
 * Returns a user's sections as lists of IDs, expired values and names; no constructor sets them,
 * so they start null.
 */
using System.Collections.Generic;



namespace RalmeMex
{
    public class UserSectionsResponse
    {
        public List<long> Sections { get; set; }
        public List<int> Expired { get; set; }
        public List<string> SectionNames { get; set; }
    }
}
