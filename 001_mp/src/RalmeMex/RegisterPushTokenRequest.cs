/*
 * Mutable holder with no constructor or checks, so a new instance has null strings, a false
 * Disabled flag and zero for both the enum and the byte.
 */
namespace RalmeMex {

    public class RegisterPushTokenRequest {

        private string token;
        private EOSType osType;
        /// <summary>
        /// A byte, so only build numbers from 0 to 255 fit.
        /// </summary>
        private byte osBuildNumber;
        private bool disabled;
        private string deviceId;
        /// <summary>
        /// Kept as text; nothing here parses or validates it.
        /// </summary>
        private string issuedUtc;

        public string Token {
            get { return token; }
            set { token = value; }
        }

        public EOSType OSType {
            get { return osType; }
            set { osType = value; }
        }

        public byte OSBuildNumber {
            get { return osBuildNumber; }
            set { osBuildNumber = value; }
        }

        public bool Disabled {
            get { return disabled; }
            set { disabled = value; }
        }

        public string DeviceId {
            get { return deviceId; }
            set { deviceId = value; }
        }

        public string IssuedUTC {
            get { return issuedUtc; }
            set { issuedUtc = value; }
        }
    }
}
