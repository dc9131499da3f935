/*
 * Collects field validation results with a flag that tells the caller whether to proceed; the flag
 * is set on its own and is not derived from the list.
 */
using System.Collections.Generic;

namespace RalmeMex
{
    public class ValidateResults
    {
        public System.Collections.Generic.List<ValidateResult> Results { get; set; }
        public bool CanProceed { get; set; }

        /// <summary>
        /// Relies on the constructor having created Results, so a caller that sets Results to null
        /// makes this throw.
        /// </summary>
        public void Add(ValidateResult r)
        {
            this.Results.Add(r);
        }

        public ValidateResults()
        {
            this.Results = new System.Collections.Generic.List<ValidateResult>();
        }
    }
}
