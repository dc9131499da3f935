namespace RalmeMex
{
    /// <summary>
    /// result of a photo upload request
    /// </summary>
    public class UploadPhotoResult
    {

        #region Properties

        /// <summary>
        /// the URL of the large version of the image
        /// </summary>
        public string largeimageurl
        {
            get;
            set;
        }

        /// <summary>
        /// the URL of the thumb version of the image
        /// </summary>
        public string thumbimageurl
        {
            get;
            set;
        }

        /// <summary>
        /// the index of th image in the queue
        /// </summary>
        public int index
        {
            get;
            set;
        }

        #endregion

        /// <summary>
        /// An index of -1 means no queue position has been assigned, and both URLs start empty
        /// rather than null.
        /// </summary>
        public UploadPhotoResult()
        {
            this.largeimageurl = "";
            this.thumbimageurl = "";
            this.index = -1;
        }

    }
}
