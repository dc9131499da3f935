// Stand-in for AndroidX Core: the gravity constants drawers are opened with, ContextCompat (drawables
// and colors from the app's resources; no runtime permission is held), ActivityCompat (the user grants
// what is asked), PackageInfoCompat, DrawableCompat (a drawable is its own wrapper, as on API 23 and
// later) and ImageViewCompat.
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Widget;

namespace AndroidX.Core.View
{
	public static class GravityCompat
	{
		public const int Start = 8388611;
		public const int End = 8388613;
	}
}

namespace AndroidX.Core.Content
{
	public static class ContextCompat
	{
		public static global::Android.Graphics.Drawables.Drawable GetDrawable(Context context, int id) => context.Resources.GetDrawable(id);

		public static int GetColor(Context context, int id) => context.Resources.GetColor(id);

		public static Permission CheckSelfPermission(Context context, string permission) => Permission.Denied;
	}
}

namespace AndroidX.Core.App
{
	public static class ActivityCompat
	{
		// The answer reaches the activity's OnRequestPermissionsResult through the main looper: all granted.
		public static void RequestPermissions(Android.App.Activity activity, string[] permissions, int requestCode)
		{
			var results = new Permission[permissions.Length];
			new Android.OS.Handler(Android.OS.Looper.MainLooper).Post(() => activity.OnRequestPermissionsResult(requestCode, permissions, results));
		}
	}
}

namespace AndroidX.Core.Content.PM
{
	public static class PackageInfoCompat
	{
		public static long GetLongVersionCode(PackageInfo info) => info.LongVersionCode;
	}
}

namespace AndroidX.Core.Graphics.Drawable
{
	public static class DrawableCompat
	{
		public static global::Android.Graphics.Drawables.Drawable Wrap(global::Android.Graphics.Drawables.Drawable drawable) => drawable;

		public static void SetTint(global::Android.Graphics.Drawables.Drawable drawable, int tint) => drawable.SetTint(tint);

		public static void SetTintMode(global::Android.Graphics.Drawables.Drawable drawable, global::Android.Graphics.PorterDuff.Mode mode) => drawable.SetTintMode(mode);
	}
}

namespace AndroidX.Core.Widget
{
	public static class ImageViewCompat
	{
		public static void SetImageTintList(ImageView view, ColorStateList tintList) => view.ImageTintList = tintList;
	}
}
