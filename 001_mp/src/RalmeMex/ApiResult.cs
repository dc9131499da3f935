/*
 * Success flag with a numeric error code and error text.
 */
namespace RalmeMex
{
    public class ApiResult
    {
        public bool Success;
        public int ErrorCode;
        public string Error;
    }
}
