/*
 * Holds the criteria for one search, general ones plus vehicle- and property-specific ones, and
 * starts every instance from fixed defaults through Reset. The Is...Search methods classify the
 * search from those fields: a vehicle or property search counts only when SectionId is 2 or 3
 * respectively and at least one of that section's fields has moved off its reset value, and
 * IsAdvancedSearch is true when either holds. IsQuerySearch looks only at Query.
 */
namespace RalmeMex {

    public class SearchFilters {

        private string query;
        private decimal minPrice;
        private decimal maxPrice;
        /// <summary>
        /// Section and category ids are long here, while SavedSearch uses int for its fields of the
        /// same names.
        /// </summary>
        private long sectionId;
        private long categoryId;
        private string seller;
        private bool excludeAgents;
        private FilterCondition condition;
        private bool wantedOnly;
        private bool buyNowOnly;

        private string vehicleMake;
        private string vehicleModel;
        /// <summary>
        /// Fuel, Transmission, Doors, PropertyType, RegionId and Bedrooms reset to -1; the
        /// Is...Search checks treat any value above -1 as set, except Bedrooms, which must be above
        /// 0.
        /// </summary>
        private int fuel;
        private int transmission;
        private int doors;
        private int propertyType;
        private int[] propertyTypes;
        private int regionId;
        private long[] localityIds;
        private bool hasPool;
        private int bedrooms;

        public string Query {
            get { return query; }
            set { query = value; }
        }

        public decimal MinPrice {
            get { return minPrice; }
            set { minPrice = value; }
        }

        public decimal MaxPrice {
            get { return maxPrice; }
            set { maxPrice = value; }
        }

        public long SectionId {
            get { return sectionId; }
            set { sectionId = value; }
        }

        public long CategoryId {
            get { return categoryId; }
            set { categoryId = value; }
        }

        public string Seller {
            get { return seller; }
            set { seller = value; }
        }

        public bool ExcludeAgents {
            get { return excludeAgents; }
            set { excludeAgents = value; }
        }

        public FilterCondition Condition {
            get { return condition; }
            set { condition = value; }
        }

        public bool WantedOnly {
            get { return wantedOnly; }
            set { wantedOnly = value; }
        }

        public bool BuyNowOnly {
            get { return buyNowOnly; }
            set { buyNowOnly = value; }
        }

        public string VehicleMake {
            get { return vehicleMake; }
            set { vehicleMake = value; }
        }

        public string VehicleModel {
            get { return vehicleModel; }
            set { vehicleModel = value; }
        }

        public int Fuel {
            get { return fuel; }
            set { fuel = value; }
        }

        public int Transmission {
            get { return transmission; }
            set { transmission = value; }
        }

        public int Doors {
            get { return doors; }
            set { doors = value; }
        }

        public int PropertyType {
            get { return propertyType; }
            set { propertyType = value; }
        }

        public int[] PropertyTypes {
            get { return propertyTypes; }
            set { propertyTypes = value; }
        }

        public int RegionId {
            get { return regionId; }
            set { regionId = value; }
        }

        public long[] LocalityIds {
            get { return localityIds; }
            set { localityIds = value; }
        }

        public bool HasPool {
            get { return hasPool; }
            set { hasPool = value; }
        }

        public int Bedrooms {
            get { return bedrooms; }
            set { bedrooms = value; }
        }

        /// <summary>
        /// Construction only calls Reset, and Reset is private, so an existing instance cannot be
        /// brought back to these defaults from outside.
        /// </summary>
        public SearchFilters() {
            Reset();
        }

        private void Reset() {
            Query = "";
            MinPrice = 0m;
            // The default price range is 0 to 10,000,000,000 rather than the full decimal range.
            MaxPrice = 10000000000m;
            // With section 1 and category -1, a fresh instance fails both the section-2 and
            // section-3 checks, so IsAdvancedSearch returns false.
            SectionId = 1;
            CategoryId = -1;
            Seller = "";
            ExcludeAgents = false;
            Condition = FilterCondition.Any;
            WantedOnly = false;
            BuyNowOnly = false;
            VehicleMake = "";
            this.VehicleModel = "";
            PropertyType = -1;
            // Empty arrays rather than null, so IsPropertySearch can read Length on a fresh
            // instance; a null assigned later makes that read throw once SectionId is 3.
            PropertyTypes = new int[0];
            RegionId = -1;
            LocalityIds = new long[0];
            Fuel = -1;
            Transmission = -1;
            Doors = -1;
            HasPool = false;
            Bedrooms = -1;
        }

        public bool IsAdvancedSearch() {
            return IsVehicleSearch() || IsPropertySearch();
        }

        public bool IsVehicleSearch() {
            // Needs section 2 plus any vehicle field off its reset value: SectionId 2 with Doors 4
            // returns true, while Doors 4 with SectionId 1 returns false. Make and model are
            // compared to "" with !=, so a null make or model counts as set.
            if (SectionId == 2L && (VehicleMake != "" || this.VehicleModel != ""
                || Fuel > -1 || Transmission > -1 || Doors > -1)) {

                return true;
            }
            return false;
        }

        public bool IsPropertySearch() {
            // Needs section 3 plus any property field off its reset value; HasPool counts only
            // when true, and Bedrooms must exceed 0, so Bedrooms 0 alone does not qualify even
            // though its reset value is -1.
            if (SectionId == 3L && (PropertyType > -1 || PropertyTypes.Length > 0
                || RegionId > -1 || LocalityIds.Length > 0
                || HasPool == true || Bedrooms > 0)) {
                return true;
            }
            return false;
        }

        public bool IsQuerySearch() {
            // Null, empty or whitespace-only text all count as no query, so a Query of "   "
            // returns false.
            if (string.IsNullOrWhiteSpace(Query)) {
                return false;
            }
            return true;
        }
    }
}
