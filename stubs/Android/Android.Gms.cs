// Stand-in for Google Play services' common part (Android.Gms.Common): the exception the app catches
// when Play services are missing.
namespace Android.Gms.Common
{
	public class GooglePlayServicesNotAvailableException : Java.Lang.Exception
	{
		public GooglePlayServicesNotAvailableException(int errorCode) => ErrorCode = errorCode;

		public int ErrorCode { get; }
	}
}
