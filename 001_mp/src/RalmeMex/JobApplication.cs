/*
 * Holds one application to the job named by JobId: the applicant's contact details, employment
 * status, education level, covering letter, CV link, application date, and CV choice and privacy
 * settings. Each value is a plain get/set property over its own field. There is no constructor, so
 * strings start null, enums at their default value and ApplicationDate null.
 */
using System;
using System.Xml.Serialization;

namespace RalmeMex {
    public class JobApplication {
        private long jobIdField;
        private string nameField;
        private string emailField;
        private string telephoneField;
        /// <summary>
        /// Uses the same ECandidateStatus type as JobApplicantProfile.JobStatus, so a profile's
        /// status can be assigned straight to an application.
        /// </summary>
        private ECandidateStatus employmentStatusField;
        private EEducationLevel educationLevelField;
        private string coveringLetterField;
        private string cVUrlField;
        /// <summary>
        /// Nullable, so the date can be absent instead of falling back to DateTime.MinValue.
        /// </summary>
        private DateTime? applicationDateField;
        /// <summary>
        /// CVOption, CVName, CVUrl and CVPrivacy are set independently of each other, and no setter
        /// checks that the name or link agrees with the chosen option.
        /// </summary>
        private ECVOption _cV_Option;
        private string cv_NameField;
        private ECVPrivacy _cVPrivacyField;
        public long JobId {
            get { return jobIdField; }
            set { jobIdField = value; }
        }
        public string Name {
            get { return nameField; }
            set { nameField = value; }
        }
        public string Email {
            get { return emailField; }
            set { emailField = value; }
        }
        public string Telephone {
            get { return telephoneField; }
            set { telephoneField = value; }
        }
        public ECandidateStatus EmploymentStatus {
            get { return employmentStatusField; }
            set { employmentStatusField = value; }
        }
        public EEducationLevel EducationLevel {
            get { return educationLevelField; }
            set { educationLevelField = value; }
        }
        public string CoveringLetter {
            get { return coveringLetterField; }
            set { coveringLetterField = value; }
        }
        public string CVUrl {
            get { return cVUrlField; }
            set { cVUrlField = value; }
        }
        public DateTime? ApplicationDate {
            get { return applicationDateField; }
            set { applicationDateField = value; }
        }
        public ECVOption CVOption {
            get { return _cV_Option; }
            set { _cV_Option = value; }
        }
        public string CVName {
            get { return cv_NameField; }
            set { cv_NameField = value; }
        }
        public ECVPrivacy CVPrivacy {
            get { return _cVPrivacyField; }
            set { _cVPrivacyField = value; }
        }
    }
}
