/*
 * Pairs an error code with a user-facing message. The constructor fills Message once from
 * AsString, so changing Err afterwards does not change Message.
 */
namespace RalmeMex
{
    public class ApiError
    {
        public Errors Err;
        public string Message;

        /// <summary>
        /// Any value is accepted, including a number that no member defines.
        /// </summary>
        public ApiError(Errors err)
        {
            Err = err;
            Message = AsString(err);
        }


        /// <summary>
        /// Maps each code to fixed English text. None, Other and any undefined number cast to
        /// Errors all produce the generic failure text.
        /// </summary>
        public static string AsString(Errors err)
        {
            switch (err)
            {
                case Errors.ListingHasMissingFields:
                    return "Sorry, we cannot list your item as it is missing essential information.";
                case Errors.RelistingByMainAgencyAccountOnly:
                    return "Please contact the Syvenia team to renew a commercial advert";
                case Errors.PaymentAuthMissingApp:
                    return "Please create a PayPal and/or Credit Card account to continue";
                case Errors.PaymentAuthMissing:
                    return "Please create a PayPal and/or Credit Card  account to continue";
                case Errors.PaymentRequired:
                    return "We cannot proceed as the items require a payment";
                case Errors.ValidationFailed:
                    return "Some required data is missing or is not valid";
                case Errors.PropertySellerRequiredApp:
                    return "The listing must be posted by your agent or landlord";
                case Errors.PropertySellerRequired:
                    return "The listing must be posted by a property dealer or landlord";
                case Errors.AddingByMainAgencyAccountOnly:
                    return "Please contact the Syvenia team to post a commercial advert";
                case Errors.PropertyListingOnlyAllowed:
                    return "The listing must be a property ad";
                case Errors.AccountSuspended:
                    return "Your account has been suspended";
                case Errors.NotFound:
                    return "The requested resource could not be found.";
                case Errors.AccessDenied:
                    return "You need to sign in first to do this.";
                case Errors.BuyNowRequired:
                    return "Non-negotiable prices have to be paid for in full through Syvenia before purchasing";
                case Errors.StoreRequired:
                    return "Item cannot be purchased as its seller doesnt have a store";
                // Other breaks out of the switch and reaches the final return, giving the same
                // text as default.
                case Errors.Other:

                    break;
                default:
                    // Reached by None and by numbers that no member defines, such as (Errors)42.
                    return "Operation failed for unspecified reasons";
            }
            return "Operation failed for unspecified reasons";
        }
        /// <summary>
        /// Members without explicit values are numbered 0 to 15 in order, so inserting one shifts
        /// every later number, while Other stays fixed at 99.
        /// </summary>
        public enum Errors
        {
            None,
            ListingHasMissingFields,
            RelistingByMainAgencyAccountOnly,
            PaymentAuthMissingApp,
            PaymentAuthMissing,
            PaymentRequired,
            ValidationFailed,
            PropertySellerRequiredApp,
            PropertySellerRequired,
            AddingByMainAgencyAccountOnly,
            PropertyListingOnlyAllowed,
            AccountSuspended,
            NotFound,
            AccessDenied ,
            BuyNowRequired,
            StoreRequired ,
            Other = 99
        }
    }
}
