/*
 * Holds the outcome of a mobile validation step; it starts with no error, empty detail and a new
 * status object, so Status is not null unless a caller clears it.
 */
namespace RalmeMex
{
    public class ValidateMobileResult
    {
        public ValidateMobileError Error;
        public string ErrorDetail;
        public MobileValidationStatusResult Status;

        public ValidateMobileResult()
        {
            Error = ValidateMobileError.None;
            ErrorDetail = "";
            Status = new MobileValidationStatusResult();
        }
    }
}
