/*
 * Carries the identifier and phone number that start mobile validation, both defaulting to empty
 * strings.
 */
namespace RalmeMex
{
    public class ValidateMobileRequest
    {
        public string MPGuid { get; set; }
        public string Number { get; set; }

        public ValidateMobileRequest()
        {
            MPGuid = "";
            Number = "";
        }
    }
}
