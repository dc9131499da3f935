// Stand-in for the Android namespace: the platform's own resource ids that the app compares with (and
// that the AlertDialog's views carry), its own strings, the platform colors and attributes it names, and
// the manifest's permission names.
namespace Android
{
	public sealed class Manifest
	{
		public sealed class Permission
		{
			public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
			public const string Camera = "android.permission.CAMERA";
		}
	}

	public sealed class Resource
	{
		public sealed class Id
		{
			public const int Content = 16908290;
			public const int Message = 16908299;
			public const int Button1 = 16908313;
			public const int Button2 = 16908314;
			public const int Button3 = 16908315;
			public const int Home = 16908332;
		}

		public sealed class String
		{
			public const int DialogAlertTitle = 17039380;
		}

		public sealed class Color
		{
			public const int White = 17170443;
		}

		// android: attributes in an app's styleables (TypedArray reads them by these names).
		public sealed class Attribute
		{
			public const int Text = 16843087;
		}
	}
}
