/*
 * Collects a user's app rating and feedback together with device, platform and version details.
 */
namespace RalmeMex
{
    public class AppRatingRequest
    {
        long _userId;
        string _deviceId, _appVersion, _deviceType, _feedback;
        int _rating;
        PlatformType _platform;
        long _appVersionInt;
        bool _willReview;

        /// <summary>
        /// The strings start empty and WillReview starts false. UserID, Rating and AppVersionInt
        /// stay 0, and Platform takes the enum's zero value.
        /// </summary>
        public AppRatingRequest()
        {
            DeviceID = "";
            Feedback = "";
            AppVersion = "";
            DeviceType = "";
            WillReview = false;
        }
        public long UserID { get => _userId; set => _userId = value; }
        public string DeviceID { get => _deviceId; set => _deviceId = value; }
        /// <summary>
        /// There is no range check, so any int is stored as given.
        /// </summary>
        public int Rating { get => _rating; set => _rating = value; }
        public string Feedback { get => _feedback; set => _feedback = value; }
        public PlatformType Platform { get => _platform; set => _platform = value; }
        public long AppVersionInt { get => _appVersionInt; set => _appVersionInt = value; }
        public string AppVersion { get => _appVersion; set => _appVersion = value; }
        public string DeviceType { get => _deviceType; set => _deviceType = value; }

        public bool WillReview { get => _willReview; set => _willReview = value; }
    }
}
