/*
 * Company record holding a name, logo, email, telephones, locality and company type.
 */
namespace RalmeMex
{
    public class CompanyDetails
    {
        long _id;
        string _name, _logo, _email;
        string[] _telephones;
        int _localityid;
        ECompanyType _companyType;

        public long Id { get => _id; set => _id = value; }
        public string Name { get => _name; set => _name = value; }
        public string Logo { get => _logo; set => _logo = value; }
        public string Email { get => _email; set => _email = value; }
        public string[] Telephones { get => _telephones; set => _telephones = value; }
        public int LocalityId { get => _localityid; set => _localityid = value; }
        public ECompanyType CompanyType { get => _companyType; set => _companyType = value; }

        /// <summary>
        /// Starts with zero ids, empty strings, an empty Telephones array and
        /// ECompanyType.Undefined, so no property reads as null before it is set.
        /// </summary>
        public CompanyDetails()
        {
            Id = 0;
            Name = "";
            Logo = "";
            Email = "";
            Telephones = new string[] { };
            LocalityId = 0;
            CompanyType = ECompanyType.Undefined;
        }
    }
}
