namespace RalmeMex
{
    /// <summary>
    /// credentials data for a user login, that contains credentials for API calls
    /// </summary>
    public class TokenResponse
    {
        #region Properties

        /// <summary>
        /// Property names use underscores to match the OAuth-style JSON fields, such as
        /// access_token, when deserialized.
        /// </summary>
        public string Access_token
        {
            get;
            set;
        }

        public string Token_type
        {
            get;
            set;
        }

        /// <summary>
        /// Expires_in is a lifetime count relative to when the token was issued, not an absolute
        /// time.
        /// </summary>
        public int Expires_in
        {
            get;
            set;
        }

        public string Refresh_token
        {
            get;
            set;
        }

        public string Error
        {
            get;
            set;
        }

        public string Error_description
        {
            get;
            set;
        }

        public string Message
        {
            get;
            set;
        }

        public long Identity
        {
            get;
            set;
        }

        public string Username
        {
            get;
            set;
        }

        public long OwnerId
        {
            get;
            set;
        }

        public string OwnerUsername
        {
            get;
            set;
        }

        /// <summary>
        /// the url of the avatar image from the user registered at FB,
        /// </summary>
        public string ThirdPartyProfilePic
        {
            get;
            set;
        }

        /// <summary>
        /// true if this user has already shared something to a social net
        /// </summary>
        public bool HasShares
        {
            get;
            set;
        }

        #endregion

        /// <summary>
        /// Call this after deserializing, so that OwnerId and OwnerUsername are always filled in
        /// before use.
        /// </summary>
        public void Sanitize()
        {
            // convert old API logins
            if (this.OwnerId <= 0)
            {
                // A login without an owner acts as its own owner. For example, Identity 42 with
                // OwnerId 0 becomes OwnerId 42.
                OwnerId = Identity;
                OwnerUsername = Username;
            }


            // if owner username is empty
            if (string.IsNullOrEmpty(OwnerUsername))
            {
                // This keeps a username even when the owner ID was valid but no owner name was
                // sent.
                OwnerUsername = Username;
            }

        }

    }

}
