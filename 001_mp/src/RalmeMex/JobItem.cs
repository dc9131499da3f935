/*
 * Holds the short form of a job listing for result lists, as plain get/set properties with no
 * constructor, so strings start null and numbers 0 until set. Unlike JobDetail, it uses long
 * values for its id and its locality id and keeps the date added as text.
 */
namespace RalmeMex
{
    public class JobItem
    {
        /// <summary>
        /// A long id, wider than JobDetail's int PKID, so values above 2147483647 fit here but not
        /// there.
        /// </summary>
        private long PKIDField;
        private string TitleField;
        private string CompanyField;
        private string DescriptionField;
        private long LocalityIdField;
        private string LocalityField;
        private string ContactNumberField;
        private string LogoUrlField;
        private string DateAddedField;

        public long PKID
        {
            get
            {
                return this.PKIDField;
            }
            set
            {
                this.PKIDField = value;
            }
        }

        public string Title
        {
            get
            {
                return this.TitleField;
            }
            set
            {
                this.TitleField = value;
            }
        }

        public string Company
        {
            get
            {
                return this.CompanyField;
            }
            set
            {
                this.CompanyField = value;
            }
        }

        /// <summary>
        /// Description holds whatever text is assigned; there is no length limit or trimming here.
        /// </summary>
        public string Description
        {
            get
            {
                return this.DescriptionField;
            }
            set
            {
                this.DescriptionField = value;
            }
        }

        /// <summary>
        /// LocalityId and Locality are stored separately, and no setter keeps them matched.
        /// </summary>
        public long LocalityId
        {
            get
            {
                return this.LocalityIdField;
            }
            set
            {
                this.LocalityIdField = value;
            }
        }

        public string Locality
        {
            get
            {
                return this.LocalityField;
            }
            set
            {
                this.LocalityField = value;
            }
        }

        public string ContactNumber
        {
            get
            {
                return this.ContactNumberField;
            }
            set
            {
                this.ContactNumberField = value;
            }
        }

        public string LogoUrl
        {
            get
            {
                return this.LogoUrlField;
            }
            set
            {
                this.LogoUrlField = value;
            }
        }

        public string DateAdded
        {
            // The date is a string, so its format is whatever the code filling it writes; nothing
            // here parses or checks it.
            get
            {
                return this.DateAddedField;
            }
            set
            {
                this.DateAddedField = value;
            }
        }
    }
}
