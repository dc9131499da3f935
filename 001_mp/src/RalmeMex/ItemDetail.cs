/*
 * Holds the full details of one listing as public fields, including seller and contact data, two
 * sets of extra parameters, the seller's public profile, related items and company details, for
 * any caller to read or overwrite directly.
 */
namespace RalmeMex {

    public class ItemDetail {
        public long PKID;
        public long SectionId;
        public long CategoryId;
        public string SectionName;
        public string CategoryName;
        public string Title;
        public string Description;
        public double Price;
        public string PriceSuffix;
        public double PostageCostFirstItem;
        public double PostageCostAdditionalItems;
        public int StockLevel;
        public string Seller;
        public string SellerType;
        public string Telephone;
        public string[] Telephones;
        public string[] ImageUrls;
        public string Url;
        public string DateAdded;
        public int Views;
        public bool IsWanted;
        public bool IsBuyNow;
        public ItemCondition Condition;
        /// <summary>
        /// N_Params and S_Params are two separate instances of the same type, and the constructor
        /// gives each its own object; ExtraParamsType is not set there and keeps its type's default
        /// value.
        /// </summary>
        public ItemExtraParams N_Params;
        public ItemExtraParams S_Params;
        public EExtraParamsType ExtraParamsType;
        public UserPublicProfile User;
        public ListItem[] Related;
        public CompanyDetails Company;
        public ContactDetails[] Contacts;
        
        /// <summary>
        /// Related, ImageUrls, Telephones and Contacts start as zero-length arrays, and User,
        /// N_Params, S_Params and Company as new objects, so these can be looped over or read
        /// without a null check; Title, Description, Seller, Url, DateAdded and both name fields
        /// stay null, and the numeric and bool assignments only repeat the defaults.
        /// </summary>
        public ItemDetail() {
            User = new UserPublicProfile();
            Related = new ListItem[0];
            ImageUrls = new string[0];
            N_Params = new ItemExtraParams();
            S_Params = new ItemExtraParams();
            Price = 0;
            PriceSuffix = "";
            PostageCostFirstItem = 0;
            PostageCostAdditionalItems = 0;
            StockLevel = 0;
            Telephone = "";
            Telephones = new string[0];
            Company = new CompanyDetails();
            Contacts = new ContactDetails[0];
            SellerType = "";
            IsBuyNow = false;
        }
    }
}
