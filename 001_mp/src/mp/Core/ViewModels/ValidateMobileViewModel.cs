/*
 * Keeps the state of a mobile-number validation flow: the page shown, the number and code typed,
 * the last error with its detail text, and the status result.
 */
using RalmeMex;

namespace mp.Core.ViewModels
{
    public class ValidateMobileViewModel
    {
        public int CurrentPage;
        public string PhoneNumber;
        public bool Step1ShowForm;
        public string CodeEntered;
        public ValidateMobileError LastError;
        public string LastErrorDetail;
        public MobileValidationStatusResult Status;


        public ValidateMobileViewModel()
        {
            CurrentPage = 0;
            PhoneNumber = "";
            Step1ShowForm = true;
            CodeEntered = "";
            LastError = ValidateMobileError.None;
            LastErrorDetail = "";
            Status = new MobileValidationStatusResult();
        }

        /// <summary>
        /// Resets both error fields together, so no detail text is left beside a None error.
        /// </summary>
        public void ClearError()
        {
            LastError = ValidateMobileError.None;
            LastErrorDetail = "";
        }
    }
}
