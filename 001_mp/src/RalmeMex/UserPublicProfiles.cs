/*
 * Holds a list of public user profiles; both classes use public fields, and each constructor fills
 * its fields with empty or zero defaults.
 */
using System;

namespace RalmeMex
{
    public class UserPublicProfiles
    {
        public UserPublicProfile[] Profiles;

        public UserPublicProfiles()
        {
            Profiles = new UserPublicProfile[0];
        }
    }

    public class UserPublicProfile
    {
        public string Username;
        public long UserId;
        public string PictureUrl;
        public string Company;
        /// <summary>
        /// Nullable so that an unknown registration date stays distinct from a real one; it starts
        /// null.
        /// </summary>
        public DateTime? RegistrationDate;
        public int ItemCount;
        public UserPublicProfile()
        {
            Username = "";
            UserId = 0;
            PictureUrl = "";
            Company = "";
            RegistrationDate = null;
            ItemCount = 0;
        }
    }
}
