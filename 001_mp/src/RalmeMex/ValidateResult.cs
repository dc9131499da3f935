/*
 * Describes one field's validation failure by field name, error type and message.
 */
namespace RalmeMex
{
    public class ValidateResult
    {
        public string Field { get; set; }
        public FieldErrorType ErrorType { get; set; }
        public string Error { get; set; }

        /// <summary>
        /// Lets object initializers or serializers build an instance whose properties keep their
        /// defaults.
        /// </summary>
        public ValidateResult() { }

        public ValidateResult(string field, FieldErrorType errorType, string error)
        {
            Field = field;
            ErrorType = errorType;
            Error = error;
        }
    }
}
