/*
 * Named integer states for accounts, listings, approval, payments, jobs, property, mobile
 * validation and sorting. The values are fixed numbers, not just orderings, and some sets have
 * gaps, negative members or shared values. A zero-initialised field therefore does not always hold
 * a named or "undefined" member. Several sets reuse the numbers of another enum, so an int cast
 * keeps its meaning between them.
 */
namespace RalmeMex
{
    public enum AccessTokenStatus
    {
        Unknown = 0,
        InvalidToken = 1,
        Valid_Unlinked = 2,
        Valid_Linked = 3
    }

    public enum ActivateAccountResultCode
    {
        Success = 0,
        AlreadyActivated = 1,
        InsufficientData = 2,
        Failed = 3
    }

    public enum EAccountRecoveryEmailType
    {
        Password = 0,
        Username = 1,
        Activation = 2
    }

    public enum EApprovalStatus
    {
        PendingApproval = 0,
        Approved = 1,
        /// <summary>
        /// DeniedBase and DeniedDuplicate both equal 90, so a status of 90 compares equal to either
        /// name, and Enum.ToString returns only one of them. Every denial code lies from 90 to 100,
        /// well above PendingApproval (0) and Approved (1). A check such as status &gt;= DeniedBase
        /// is therefore true for every denial and false for the other two.
        /// </summary>
        DeniedBase = 90,
        DeniedDuplicate = 90,
        DeniedNotAVacancy = 91,
        DeniedAgeDiscrim = 92,
        DeniedGenderDiscrim = 93,
        DeniedCatchAll = 94,
        DeniedNotEnoughDetail = 95,
        DeniedPoorlyWritten = 96,
        DeniedInappropriate = 97,
        DeniedMultiple = 98,
        DeniedNotSpecified = 99,
        DeniedFunds = 100
    }

    public enum ECVOption
    {
        None = 0,
        Current = 1,
        NewUpload = 2
    }

    public enum ECVPrivacy
    {
        /// <summary>
        /// Undefined is -1, so a field left at default 0 reads as Private, not Undefined.
        /// </summary>
        Undefined = -1,
        Private = 0,
        Public = 1
    }

    public enum ECandidateStatus
    {
        Undefined = 0,
        UnoccupiedAndSearching = 1,
        OccupiedAndSearching = 2,
        NotSearching = 3
    }

    public enum ECompanyType
    {
        Undefined = 0,
        Recruiter = 1,
        Property = 2,
        CarAgent = 3,
        /// <summary>
        /// No members have values 4 to 8; OtherCompany is 9, and the last two continue from 10.
        /// </summary>
        OtherCompany = 9,
        Individual = 10,
        PropertyPending = 11
    }

    public enum EDMPaidListingType
    {
        Undefined = 0,
        Property = 1,
        Jobs = 2,
        SharedProperty = 3
    }

    public enum EEducationLevel
    {
        Undefined = 0,
        None = 1,
        HigherOrSecondary = 2,
        Vocational = 3,
        Bachelors = 4,
        PostGrad = 5
    }

    public enum EExtraParamsType
    {
        None = 0,
        Vehicle = 1,
        Property = 2
    }

    public enum EFeedbackType
    {
        /// <summary>
        /// Numbering starts at 1, so default 0 has no name; values match
        /// mp.Core.ViewModels.FeedbackType.
        /// </summary>
        ContactUs = 1,
        ReportListing = 2
    }

    public enum EGenericResult
    {
        Success = 0,
        Failure = 1,
        PartialSuccess = 2
    }

    public enum EJobType
    {
        NotSpecified = 0,
        FullTime = 1,
        PartTime = 2,
        Contract = 3,
        Temporary = 4,
        StudentPlacement = 5
    }

    public enum ELogoAction
    {
        NoChange = 0,
        Add = 1,
        Delete = 2
    }

    public enum EMobileValidationStatus
    {
        ValidationNotRequired = 0,
        ValidationRequired = 1,
        ValidationStarted = 2,
        ValidationSucceeded = 3,
        ValidationFailed = 4,
        ValidationInternalError = 5
    }

    public enum EOSType
    {
        Undefined = 0,
        Android = 1,
        iOS = 2
    }

    public enum EPaymentAuth
    {
        Undefined = 0,
        Supported = 1,
        Authorised = 2
    }

    public enum EPaymentMethod
    {
        None = 0,
        Paypal = 1,
        Apco = 2,
        BankTransfer = 3,
        Braintree = 4,
        Other = 9
    }

    public enum EPaymentStatus
    {
        /// <summary>
        /// No member has value 2; Refunded is 3.
        /// </summary>
        FreeListing = 0,
        Paid = 1,
        Refunded = 3
    }

    public enum EPremiumOption
    {
        None = 0,
        Featured_3days = 1,
        Featured_7days = 2,
        Featured = 3,
        UserListingRights = 4,
        PaidListingApproval = 5,
        PaidListingCreate = 6,
        PaidListingRenewal = 7,
        PaidListingRenewalFirst = 8
    }

    public enum EPriceLabel
    {
        /// <summary>
        /// Same numbers as ObbeRex.PriceLabels, 0 to 3.
        /// </summary>
        None = 0,
        PerDay = 1,
        PerWeek = 2,
        PerMonth = 3
    }

    public enum EPropertySellerType
    {
        NotDefined = 0,
        Owner = 1,
        Broker = 2,
        Developer = 3,
        Agent = 4,
        MainAgencyAC = 5
    }

    public enum ESalaryType
    {
        None = 0,
        Negotiable = 1,
        Attractive = 2,
        Range = 3
    }

    public enum EValidationReason
    {
        /// <summary>
        /// mp.Activities.ValidationReason uses these two numbers and adds Unknown at -1.
        /// </summary>
        CreateListing = 0,
        SendMessage = 1
    }

    public enum FieldErrorType
    {
        OK = 0,
        Required = 1,
        Invalid = 2
    }

    public enum FilterCondition
    {
        /// <summary>
        /// No member is 0. Used and New match ItemCondition's numbers, so a cast between the two
        /// keeps them. ItemCondition.NA (0) has no FilterCondition name.
        /// </summary>
        Any = -1,
        Used = 1,
        New = 2
    }

    public enum ItemCondition
    {
        Any = -1,
        NA = 0,
        Used = 1,
        New = 2
    }

    public enum MyListingsSortMode
    {
        MostRecent = 0,
        PriceLow = 1,
        PriceHigh = 2,
        ItemAlpha = 3
    }

    public enum MyListingsViewMode
    {
        ShowAll = 0,
        ShowExpired = 1
    }

    public enum OrderType
    {
        Purchases = 0,
        Sales = 1
    }

    public enum PayError
    {
        /// <summary>
        /// ERROR_NONE is 0, so a default PayError means no error.
        /// </summary>
        ERROR_NONE = 0,
        ERROR_API = 1,
        ERROR_CHAINED = 2,
        ERROR_INTERNALEXCEPTION = 3,
        ERROR_CHECKOUT = 4
    }

    public enum PlatformType
    {
        /// <summary>
        /// Starts at 1 and matches EOSType's Android and iOS numbers; only EOSType names 0, as
        /// Undefined.
        /// </summary>
        Android = 1,
        iOS = 2
    }

    public enum PriceFor
    {
        Generic = 0,
        PropertyForSale = 1,
        PropertyLongLet = 2,
        PropertyShortLet = 3,
        Cars = 4,
        PriceRange = 5
    }

    public enum SortMode
    {
        ByDate = 0,
        ByRelevance = 1,
        ByPriceLowToHigh = 2,
        ByPriceHighToLow = 3
    }

    public enum ValidateMobileError
    {
        None = 0,
        NoNumber = 1,
        AlreadyValidated = 2,
        NotAssociatedWithAccount = 3,
        SuspendedAccount = 4,
        NotMalta = 5,
        ErrorSending = 6,
        TestNumberOnly = 7,
        NumericCodeExpected = 8,
        ValidationCodeIncorrect = 9,
        ValidationBlocked = 10
    }
}
