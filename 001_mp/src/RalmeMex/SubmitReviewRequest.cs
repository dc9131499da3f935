namespace RalmeMex
{
    /// <summary>
    /// a data class that holds a review to a conversation
    /// </summary>
    public class SubmitReviewRequest
    {

        #region Properties

        /// <summary>
        /// the star rating
        /// </summary>
        public int Rating
        {
            // No range is enforced here, so any bounds on the star value are up to the caller.
            get;
            set;
        }

        /// <summary>
        /// the review as text
        /// </summary>
        public string Review
        {
            get;
            set;
        }

        #endregion

    }
}
