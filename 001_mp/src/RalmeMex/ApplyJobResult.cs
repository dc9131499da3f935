/*
 * Job application outcome made of a success flag and error messages, where Errors stays null until
 * it is assigned.
 */
namespace RalmeMex
{
    public class ApplyJobResult
    {

        bool success;
        string[] errors;

        public bool Success { get => success; set => success = value; }
        public string[] Errors { get => errors; set => errors = value; }
    }
}
