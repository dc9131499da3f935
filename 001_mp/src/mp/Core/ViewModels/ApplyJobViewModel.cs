/*
 * Carries the data for applying to a job: the item id, a newly chosen CV file's path and original
 * name, the job details and the applicant's profile, all starting empty, zero or newly built.
 */
using RalmeMex;

namespace mp.Core.ViewModels
{
    public class ApplyJobViewModel
    {
        public long ItemID { get; set; }
        public string NewCVFilePath { get; set; }
        public string NewCVFileOriginalName { get; set; }
        public JobDetail Job { get; set; }
        public JobApplicantProfile ApplicantProfile { get; set; }

        public ApplyJobViewModel()
        {
            ItemID = 0;
            NewCVFilePath = "";
            NewCVFileOriginalName = "";
            Job = new JobDetail();
            ApplicantProfile = new JobApplicantProfile();
        }
    }
}
