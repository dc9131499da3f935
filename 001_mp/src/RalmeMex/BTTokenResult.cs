/*
 * Token or error text, both starting as empty strings instead of null.
 */
namespace RalmeMex
{
    public class BTTokenResult
    {
        public string Token, Error;

        public BTTokenResult()
        {
            Token = "";
            Error = "";
        }
    }
}
