/*
 * Describes a stored search: its term, section, category, seller, price bounds, condition, two
 * flags, seven integer-array filters each paired with a range flag, two string filters, two dates
 * kept as text and the last result id. The constructor fills neutral defaults, and Similar decides
 * whether two instances ask for the same results while ignoring who owns them, when they ran and
 * what they last returned.
 */
using System;

namespace RalmeMex {

    public class SavedSearch {

        private int id;
        private int userId;
        private string term;
        private int sectionId;
        private int categoryId;
        private string seller;
        /// <summary>
        /// Both dates are plain strings with no parsing; the constructor leaves them null, and
        /// Similar ignores them.
        /// </summary>
        private string createdDate;
        private string lastRunDate;
        private decimal minPrice;
        private decimal maxPrice;
        /// <summary>
        /// An int rather than an enum; the constructor starts it at -1 rather than 0, and Similar
        /// compares it exactly.
        /// </summary>
        private int condition;
        private bool excludeAgents;
        private bool wantedOnly;
        /// <summary>
        /// Each numericFilterN array travels with its numericFilterNIsRange flag, exposed as
        /// NumericFilterN and NN_IsRange; Similar checks the array and the flag separately, so
        /// equal arrays with different range flags are not similar.
        /// </summary>
        private int[] numericFilter1;
        private bool numericFilter1IsRange;
        private int[] numericFilter2;

        private bool numericFilter2IsRange;
        private int[] numericFilter3;

        private bool numericFilter3IsRange;
        private int[] numericFilter4;

        private bool numericFilter4IsRange;
        private int[] numericFilter5;

        private bool numericFilter5IsRange;
        private int[] numericFilter6;

        private bool numericFilter6IsRange;
        private int[] numericFilter7;

        private bool numericFilter7IsRange;
        private string stringFilter1;
        private string stringFilter2;
        /// <summary>
        /// A long, unlike the int id fields; it starts at 0L and plays no part in Similar.
        /// </summary>
        private long lastResultId;

        public int ID {
            get { return id; }
            set { id = value; }
        }

        public int UserId {
            get { return userId; }
            set { userId = value; }
        }

        public string Term {
            get { return term; }
            set { term = value; }
        }

        public int SectionId {
            get { return sectionId; }
            set { sectionId = value; }
        }

        public int CategoryId {
            get { return categoryId; }
            set { categoryId = value; }
        }

        public string Seller {
            get { return seller; }
            set { seller = value; }
        }

        public string CreatedDate {
            get { return createdDate; }
            set { createdDate = value; }
        }

        public string LastRunDate {
            get { return lastRunDate; }
            set { lastRunDate = value; }
        }

        public decimal MinPrice {
            get { return minPrice; }
            set { minPrice = value; }
        }

        public decimal MaxPrice {
            get { return maxPrice; }
            set { maxPrice = value; }
        }

        public int Condition {
            get { return condition; }
            set { condition = value; }
        }

        public bool ExcludeAgents {
            get { return excludeAgents; }
            set { excludeAgents = value; }
        }

        public bool WantedOnly {
            get { return wantedOnly; }
            set { wantedOnly = value; }
        }

        public int[] NumericFilter1 {
            get { return numericFilter1; }
            set { numericFilter1 = value; }
        }

        public bool N1_IsRange {
            get { return numericFilter1IsRange; }
            set { numericFilter1IsRange = value; }
        }

        public int[] NumericFilter2 {
            get { return numericFilter2; }
            set { numericFilter2 = value; }
        }

        public bool N2_IsRange {
            get { return numericFilter2IsRange; }
            set { numericFilter2IsRange = value; }
        }

        public int[] NumericFilter3 {
            get { return numericFilter3; }
            set { numericFilter3 = value; }
        }

        public bool N3_IsRange {
            get { return numericFilter3IsRange; }
            set { numericFilter3IsRange = value; }
        }

        public int[] NumericFilter4 {
            get { return numericFilter4; }
            set { numericFilter4 = value; }
        }

        public bool N4_IsRange {
            get { return numericFilter4IsRange; }
            set { numericFilter4IsRange = value; }
        }

        public int[] NumericFilter5 {
            get { return numericFilter5; }
            set { numericFilter5 = value; }
        }

        public bool N5_IsRange {
            get { return numericFilter5IsRange; }
            set { numericFilter5IsRange = value; }
        }

        public int[] NumericFilter6 {
            get { return numericFilter6; }
            set { numericFilter6 = value; }
        }

        public bool N6_IsRange {
            get { return numericFilter6IsRange; }
            set { numericFilter6IsRange = value; }
        }

        public int[] NumericFilter7 {
            get { return numericFilter7; }
            set { numericFilter7 = value; }
        }

        public bool N7_IsRange {
            get { return numericFilter7IsRange; }
            set { numericFilter7IsRange = value; }
        }

        public string StringFilter1 {
            get { return stringFilter1; }
            set { stringFilter1 = value; }
        }

        public string StringFilter2 {
            get { return stringFilter2; }
            set { stringFilter2 = value; }
        }

        public long LastResultID {
            get { return lastResultId; }
            set { lastResultId = value; }
        }

        /// <summary>
        /// Every string except the two dates becomes empty and every filter array becomes empty
        /// rather than null, so Similar and other readers can use a fresh instance without hitting
        /// null; Condition starts at -1 while the ids and prices start at zero.
        /// </summary>
        public SavedSearch() {
            ID = 0;
            UserId = 0;
            Term = "";
            SectionId = 0;
            CategoryId = 0;
            Seller = "";
            MinPrice = 0.0m;
            MaxPrice = 0.0m;
            Condition = -1;
            ExcludeAgents = false;
            WantedOnly = false;
            NumericFilter1 = new int[0];
            NumericFilter2 = new int[0];
            NumericFilter3 = new int[0];
            NumericFilter4 = new int[0];
            NumericFilter5 = new int[0];
            NumericFilter6 = new int[0];
            NumericFilter7 = new int[0];
            N1_IsRange = false;
            N2_IsRange = false;
            N3_IsRange = false;
            N4_IsRange = false;
            N5_IsRange = false;
            N6_IsRange = false;
            N7_IsRange = false;
            StringFilter1 = "";
            StringFilter2 = "";
            LastResultID = 0L;
        }

        /// <summary>
        /// Returns true only when every search-defining field matches: strings compare with C# ==
        /// (ordinal, case-sensitive, null equals null), ints and booleans exactly, each numeric
        /// filter through the Compare extension, and the two prices loosely. ID, UserId, Seller,
        /// CreatedDate, LastRunDate and LastResultID are not consulted, so searches saved by
        /// different users can be similar. A null obj throws NullReferenceException at obj.Term.
        /// </summary>
        public bool Similar(SavedSearch obj) {
            // Prices match when they differ by strictly less than 1.0: MinPrice 100.00 against
            // 100.99 gives 0.99 and passes, while 100.00 against 101.00 gives 1.00 and fails. The
            // && chain stops at the first mismatch, so later Compare calls run only when every
            // earlier check has passed.
            if (Term == obj.Term && SectionId == obj.SectionId &&
                CategoryId == obj.CategoryId && Math.Abs(MinPrice - obj.MinPrice) < 1.0m &&
                Math.Abs(MaxPrice - obj.MaxPrice) < 1.0m &&
                Condition == obj.Condition && ExcludeAgents == obj.ExcludeAgents &&
                WantedOnly == obj.WantedOnly && NumericFilter1.Compare(obj.NumericFilter1) &&
                NumericFilter2.Compare(obj.NumericFilter2) && NumericFilter3.Compare(obj.NumericFilter3) &&
                NumericFilter4.Compare(obj.NumericFilter4) && NumericFilter5.Compare(obj.NumericFilter5) &&
                NumericFilter6.Compare(obj.NumericFilter6) && NumericFilter7.Compare(obj.NumericFilter7) &&
                N1_IsRange == obj.N1_IsRange && N2_IsRange == obj.N2_IsRange &&
                N3_IsRange == obj.N3_IsRange && N4_IsRange == obj.N4_IsRange &&
                N5_IsRange == obj.N5_IsRange && N6_IsRange == obj.N6_IsRange && N7_IsRange == obj.N7_IsRange &&
                StringFilter1 == obj.StringFilter1 && StringFilter2 == obj.StringFilter2) {
                return true;
            }
            return false;
        }
    }
}
