/*
 * Holds a job seeker's stored profile: contact details, education level, job status, keywords,
 * five category slots, and the counts and file names for an uploaded CV. Each value is a plain
 * get/set property over a private field. There is no constructor, so strings start null, ints 0,
 * enums at their default value and CVDateUploaded null until a caller sets them. The setters
 * accept any value without checking it.
 */
using System;
using System.Xml.Serialization;

namespace RalmeMex {

    public class JobApplicantProfile {
        private int pKIDField;
        private int userIDField;
        private string nameField;
        private string emailField;
        private string telephoneField;
        private EEducationLevel educationLevelField;
        private ECandidateStatus jobStatusField;
        private string keywordsField;
        /// <summary>
        /// The five categories are fixed int fields rather than a collection. A slot that is never
        /// set reads 0, so nothing here tells an empty slot from a real category with ID 0.
        /// </summary>
        private int category1Field;
        private int category2Field;
        private int category3Field;
        private int category4Field;
        private int category5Field;
        /// <summary>
        /// Nullable, so the upload date can be absent instead of falling back to DateTime.MinValue.
        /// </summary>
        private DateTime? cVDateUploadedField;
        /// <summary>
        /// CVViews and CVDownloads are plain ints with no increment logic here. A caller must read
        /// the value, add to it and write it back, and the setter takes any value, negatives
        /// included.
        /// </summary>
        private int cVViewsField;
        private int cVDownloadsField;
        /// <summary>
        /// CVUserFileName and CVFileName are two separate strings, and nothing in this class links
        /// them to each other or to CVSequentialIndex.
        /// </summary>
        private string cVUserFileNameField;
        private string cVFileNameField;
        private int cVSequentialIndexField;
        /// <summary>
        /// PKID and UserID are int here, while JobApplication.JobId and ItemDetail.PKID are long.
        /// </summary>
        public int PKID {
            get { return pKIDField; }
            set { pKIDField = value; }
        }
        public int UserID {
            get { return userIDField; }
            set { userIDField = value; }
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
        public EEducationLevel EducationLevel {
            get { return educationLevelField; }
            set { educationLevelField = value; }
        }
        public ECandidateStatus JobStatus {
            get { return jobStatusField; }
            set { jobStatusField = value; }
        }
        public string Keywords {
            get { return keywordsField; }
            set { keywordsField = value; }
        }
        public int Category1 {
            get { return category1Field; }
            set { category1Field = value; }
        }
        public int Category2 {
            get { return category2Field; }
            set { category2Field = value; }
        }
        public int Category3 {
            get { return category3Field; }
            set { category3Field = value; }
        }
        public int Category4 {
            get { return category4Field; }
            set { category4Field = value; }
        }
        public int Category5 {
            get { return category5Field; }
            set { category5Field = value; }
        }
        public DateTime? CVDateUploaded {
            get { return cVDateUploadedField; }
            set { cVDateUploadedField = value; }
        }
        public int CVViews {
            get { return cVViewsField; }
            set { cVViewsField = value; }
        }
        public int CVDownloads {
            get { return cVDownloadsField; }
            set { cVDownloadsField = value; }
        }
        public string CVUserFileName {
            get { return cVUserFileNameField; }
            set { cVUserFileNameField = value; }
        }
        public string CVFileName {
            get { return cVFileNameField; }
            set { cVFileNameField = value; }
        }
        public int CVSequentialIndex {
            get { return cVSequentialIndexField; }
            set { cVSequentialIndexField = value; }
        }
    }
}
