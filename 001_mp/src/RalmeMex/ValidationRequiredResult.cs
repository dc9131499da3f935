/*
 * Tells a client whether validation is required; the flag defaults to false.
 */
namespace RalmeMex
{
    public class ValidationRequiredResult
    {
        public bool Required { get; set; }
    }
}
