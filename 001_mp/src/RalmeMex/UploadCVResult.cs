namespace RalmeMex
{
    /// <summary>
    /// result of uploading a cv picture
    /// </summary>
    public class UploadCVResult
    {

        #region Properties

        /// <summary>
        /// the file URL
        /// </summary>
        public string File
        {
            // This may be null on failure, since no default is set.
            get;
            set;
        }

        #endregion

    }
}
