/*
 * Activation outcome code plus error text, where Err starts empty.
 */
namespace RalmeMex
{
    public class ActivateAccountResult
    {
        public ActivateAccountResultCode Result;
        public string Err;

        public ActivateAccountResult()
        {
            Err = "";
        }
    }
}
