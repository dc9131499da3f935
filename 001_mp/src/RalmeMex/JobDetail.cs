/*
 * Holds one job listing's full record as get/set properties over private fields, with no
 * validation or change tracking, so any value is stored as given, including null strings, negative
 * counts or a SalaryMin above SalaryMax. The constructor puts a new listing into a pending, free,
 * unclassified state through the same setters. IsDenied and IsApproved read only the Approved
 * field and decide by the order of EApprovalStatus values, so Approved should be set before either
 * is asked; ApprovedDate plays no part in either result.
 */
using System;

namespace RalmeMex
{
    /// <summary>
    /// Fields the constructor does not touch keep the language defaults: null strings, 0 numbers,
    /// false flags and null dates. SalaryType starts at the ESalaryType value 0, whichever member
    /// carries it.
    /// </summary>
    public class JobDetail
    {
        /// <summary>
        /// An int id, while JobItem keeps its PKID as a long, so a JobItem id above 2147483647
        /// cannot be copied into this field without overflow.
        /// </summary>
        private int PKIDField;
        private int UserIDField;
        private int SectionIDField;
        private int CategoryIDField;
        private string CompanyField;
        private string JobTitleField;
        private string YourRefField;
        private string DescriptionField;
        private string QualificationsField;
        private string EmailField;
        private string TelephoneField;
        private string URLField;
        /// <summary>
        /// The locality id and the locality text are stored separately, and no setter keeps them in
        /// step.
        /// </summary>
        private int LocalityIDField;
        private string LocalityField;
        private string LogoUrlField;
        /// <summary>
        /// The three apply flags are independent booleans, so any mix, including none or all three,
        /// can be stored.
        /// </summary>
        private bool ApplyEmailField;
        private bool ApplyOnlineField;
        private bool ApplyWebsiteField;
        /// <summary>
        /// ApplicationURL, URL and DetailsURL are three distinct strings; no setter derives one
        /// from another.
        /// </summary>
        private string ApplicationURLField;
        /// <summary>
        /// The constructor sets JobType to NotSpecified and MinimumEducationLevel to Undefined
        /// explicitly, so a new listing holds those members even if they are not the enum's zero
        /// value.
        /// </summary>
        private EJobType JobTypeField;
        private EEducationLevel MinimumEducationLevelField;
        private ESalaryType SalaryTypeField;
        /// <summary>
        /// Salaries are single-precision floats with about seven significant digits, so 1234567.8
        /// reads back as 1234567.75.
        /// </summary>
        private float SalaryMinField;
        private float SalaryMaxField;
        private string RecruiterField;
        /// <summary>
        /// Nullable dates: null means no date, and both start as null because the constructor
        /// leaves them unset; nothing here checks that StartDate comes before EndDate.
        /// </summary>
        private System.Nullable<DateTime> StartDateField;
        private System.Nullable<DateTime> EndDateField;
        /// <summary>
        /// Plain int values set by whoever fills the record; nothing in this class changes them.
        /// </summary>
        private int HitsField;
        private int SubmissionsField;
        private string DetailsURLField;
        private int TransactionIDField;
        /// <summary>
        /// ApprovedDate and the Approved status are separate fields, so changing the status leaves
        /// the date as it was.
        /// </summary>
        private System.Nullable<DateTime> ApprovedDateField;
        private EApprovalStatus ApprovedField;
        /// <summary>
        /// A new listing has PaymentStatus FreeListing, while PaymentValue and TransactionID stay 0
        /// until set.
        /// </summary>
        private EPaymentStatus PaymentStatusField;
        private float PaymentValueField;
        /// <summary>
        /// FromAPI and TestAPIListing are separate flags; nothing stops TestAPIListing being true
        /// while FromAPI is false.
        /// </summary>
        private bool mFromAPI;
        private bool mTestAPIListing;
        /// <summary>
        /// The constructor sets ProfileID to 0, so 0 is what a listing carries when no profile was
        /// assigned.
        /// </summary>
        private int mProfileID;

        public int PKID
        {
            get
            {
                return this.PKIDField;
            }
            set
            {
                this.PKIDField = value;
            }
        }

        public int UserID
        {
            get
            {
                return this.UserIDField;
            }
            set
            {
                this.UserIDField = value;
            }
        }

        public int SectionID
        {
            get
            {
                return this.SectionIDField;
            }
            set
            {
                this.SectionIDField = value;
            }
        }

        public int CategoryID
        {
            get
            {
                return this.CategoryIDField;
            }
            set
            {
                this.CategoryIDField = value;
            }
        }

        public string Company
        {
            get
            {
                return this.CompanyField;
            }
            set
            {
                this.CompanyField = value;
            }
        }

        public string JobTitle
        {
            get
            {
                return this.JobTitleField;
            }
            set
            {
                this.JobTitleField = value;
            }
        }

        public string YourRef
        {
            get
            {
                return this.YourRefField;
            }
            set
            {
                this.YourRefField = value;
            }
        }

        public string Description
        {
            get
            {
                return this.DescriptionField;
            }
            set
            {
                this.DescriptionField = value;
            }
        }

        public string Qualifications
        {
            get
            {
                return this.QualificationsField;
            }
            set
            {
                this.QualificationsField = value;
            }
        }

        public string Email
        {
            get
            {
                return this.EmailField;
            }
            set
            {
                this.EmailField = value;
            }
        }

        public string Telephone
        {
            get
            {
                return this.TelephoneField;
            }
            set
            {
                this.TelephoneField = value;
            }
        }

        public string URL
        {
            get
            {
                return this.URLField;
            }
            set
            {
                this.URLField = value;
            }
        }

        public int LocalityID
        {
            get
            {
                return this.LocalityIDField;
            }
            set
            {
                this.LocalityIDField = value;
            }
        }

        public string Locality
        {
            get
            {
                return this.LocalityField;
            }
            set
            {
                this.LocalityField = value;
            }
        }

        public string LogoUrl
        {
            get
            {
                return this.LogoUrlField;
            }
            set
            {
                this.LogoUrlField = value;
            }
        }

        public bool ApplyEmail
        {
            get
            {
                return this.ApplyEmailField;
            }
            set
            {
                this.ApplyEmailField = value;
            }
        }

        public bool ApplyOnline
        {
            get
            {
                return this.ApplyOnlineField;
            }
            set
            {
                this.ApplyOnlineField = value;
            }
        }

        public bool ApplyWebsite
        {
            get
            {
                return this.ApplyWebsiteField;
            }
            set
            {
                this.ApplyWebsiteField = value;
            }
        }

        public string ApplicationURL
        {
            get
            {
                return this.ApplicationURLField;
            }
            set
            {
                this.ApplicationURLField = value;
            }
        }

        public EJobType JobType
        {
            get
            {
                return this.JobTypeField;
            }
            set
            {
                this.JobTypeField = value;
            }
        }

        public EEducationLevel MinimumEducationLevel
        {
            get
            {
                return this.MinimumEducationLevelField;
            }
            set
            {
                this.MinimumEducationLevelField = value;
            }
        }

        public ESalaryType SalaryType
        {
            get
            {
                return this.SalaryTypeField;
            }
            set
            {
                this.SalaryTypeField = value;
            }
        }

        public float SalaryMin
        {
            get
            {
                return this.SalaryMinField;
            }
            set
            {
                this.SalaryMinField = value;
            }
        }

        public float SalaryMax
        {
            get
            {
                return this.SalaryMaxField;
            }
            set
            {
                this.SalaryMaxField = value;
            }
        }

        public string Recruiter
        {
            get
            {
                return this.RecruiterField;
            }
            set
            {
                this.RecruiterField = value;
            }
        }

        public DateTime? StartDate
        {
            get
            {
                return this.StartDateField;
            }
            set
            {
                this.StartDateField = value;
            }
        }

        public DateTime? EndDate
        {
            get
            {
                return this.EndDateField;
            }
            set
            {
                this.EndDateField = value;
            }
        }

        public int Hits
        {
            get
            {
                return this.HitsField;
            }
            set
            {
                this.HitsField = value;
            }
        }

        public int Submissions
        {
            get
            {
                return this.SubmissionsField;
            }
            set
            {
                this.SubmissionsField = value;
            }
        }

        public string DetailsURL
        {
            get
            {
                return this.DetailsURLField;
            }
            set
            {
                this.DetailsURLField = value;
            }
        }

        public int TransactionID
        {
            get
            {
                return this.TransactionIDField;
            }
            set
            {
                this.TransactionIDField = value;
            }
        }

        public DateTime? ApprovedDate
        {
            get
            {
                return this.ApprovedDateField;
            }
            set
            {
                this.ApprovedDateField = value;
            }
        }

        /// <summary>
        /// The property shares its name with the EApprovalStatus.Approved member: in this class,
        /// EApprovalStatus.Approved is the enum value and this.Approved is the stored status.
        /// </summary>
        public EApprovalStatus Approved
        {
            get
            {
                return this.ApprovedField;
            }
            set
            {
                this.ApprovedField = value;
            }
        }

        public EPaymentStatus PaymentStatus
        {
            get
            {
                return this.PaymentStatusField;
            }
            set
            {
                this.PaymentStatusField = value;
            }
        }

        public float PaymentValue
        {
            get
            {
                return this.PaymentValueField;
            }
            set
            {
                this.PaymentValueField = value;
            }
        }

        public bool FromAPI
        {
            get
            {
                return this.mFromAPI;
            }
            set
            {
                this.mFromAPI = value;
            }
        }

        public bool TestAPIListing
        {
            get
            {
                return this.mTestAPIListing;
            }
            set
            {
                this.mTestAPIListing = value;
            }
        }

        public int ProfileID
        {
            get
            {
                return this.mProfileID;
            }
            set
            {
                this.mProfileID = value;
            }
        }

        /// <summary>
        /// Each assignment goes through a setter that is a plain field write, so the result equals
        /// writing the fields directly; FromAPI false and ProfileID 0 repeat the language defaults.
        /// </summary>
        public JobDetail()
        {
            this.Approved = EApprovalStatus.PendingApproval;
            this.PaymentStatus = EPaymentStatus.FreeListing;
            this.JobType = EJobType.NotSpecified;
            this.MinimumEducationLevel = EEducationLevel.Undefined;
            this.FromAPI = false;
            this.TestAPIListing = false;
            this.ProfileID = 0;
        }

        /// <summary>
        /// Enum comparison uses the underlying integer values, so if EApprovalStatus gives members
        /// explicit numbers, those numbers, not declaration order, decide which side of DeniedBase
        /// a state falls on.
        /// </summary>
        public bool IsDenied()
        {
            // Denial is tested by enum order: every EApprovalStatus value at or above DeniedBase
            // counts as denied, so any new denial state must be declared after DeniedBase and any
            // non-denied state before it.
            return this.Approved >= EApprovalStatus.DeniedBase;
        }

        /// <summary>
        /// Together with IsDenied this splits the states into three groups: values below Approved
        /// are neither approved nor denied, and because the two ranges never overlap, no status
        /// makes both methods return true.
        /// </summary>
        public bool IsApproved()
        {
            // Approved means the half-open range from Approved up to but not including DeniedBase, so
            // values declared between those two also count as approved. PendingApproval, the
            // default, counts as approved only if it is declared at or above Approved.
            return this.Approved >= EApprovalStatus.Approved && this.Approved < EApprovalStatus.DeniedBase;
        }
    }
}
