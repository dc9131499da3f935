/*
 * Carries a user ID and email to validate; Json.NET reads and writes them under the short keys "i"
 * and "c".
 */
namespace RalmeMex
{
    public class ValidateEmailRequest
    {
        [Newtonsoft.Json.JsonProperty("i")]
        public long UserId { get; set; }
        [Newtonsoft.Json.JsonProperty("c")]
        public string Email { get; set; }
    }
}
