/*
 * Carries the identifier and code a client submits to finish mobile number validation.
 */
namespace RalmeMex
{
    public class ValidateMobileCompleteRequest
    {
        public string MPGuid;
        public string Code;
    }
}
