/*
 * Reports whether a user can apply to a job, with a success flag and error text, CV upload state,
 * the date applied and the earlier applications.
 */
using System;

namespace RalmeMex
{
    public class UserApplicationsForJob
    {
        public bool Success { get; set; }
        public string Error { get; set; }
        public bool CanApply { get; set; }
        public bool CVUploaded { get; set; }
        public DateTime? DateApplied { get; set; }
        public JobApplication[] Applications { get; set; }
    }


}
