// Stand-in for Android.Provider: Settings.Secure answering the device's Android id, and MediaStore's camera
// action and output extra.
using Android.Content;

namespace Android.Provider
{
	public static class Settings
	{
		public static class Secure
		{
			public const string AndroidId = "android_id";

			// The stand-in device's id (64 bits in hex, as Android gives it); other names have no value.
			public static string GetString(ContentResolver resolver, string name) => name == AndroidId ? "5a17e3c4b2d8f601" : null;
		}
	}
}

namespace Android.Provider
{
	public static class MediaStore
	{
		public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
		public const string ExtraOutput = "output";
	}
}
