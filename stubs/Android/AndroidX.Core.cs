// Stand-in for AndroidX Core: the gravity constants drawers are opened with, ContextCompat (drawables
// and colors from the app's resources; a runtime permission is held once the user granted it), ActivityCompat
// (the user grants what is asked), PackageInfoCompat, DrawableCompat (a drawable is its own wrapper, as on API 23 and
// later), ImageViewCompat and NotificationCompat (a builder of the stand-in Notification).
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

		public static Permission CheckSelfPermission(Context context, string permission) => Android.App.AndroidHost.PermissionGranted(permission) ? Permission.Granted : Permission.Denied;
	}
}

namespace AndroidX.Core.App
{
	public static class ActivityCompat
	{
		// The answer reaches the activity's OnRequestPermissionsResult through the main looper: all granted,
		// and remembered.
		public static void RequestPermissions(Android.App.Activity activity, string[] permissions, int requestCode)
		{
			var results = new Permission[permissions.Length];
			Android.App.AndroidHost.GrantPermissions(permissions);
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

namespace AndroidX.Core.App
{
	// Builds a notification from what is set on it.
	public class NotificationCompat : Java.Lang.Object
	{
		public class Builder : Java.Lang.Object
		{
			readonly Android.App.Notification notification = new Android.App.Notification();

			public Builder(Context context, string channelId) => notification.ChannelId = channelId;

			public int SmallIcon { get; private set; }
			public bool AutoCancel { get; private set; }
			public Android.Net.Uri Sound { get; private set; }
			public Style Style { get; private set; }

			public Builder SetSmallIcon(int icon) { SmallIcon = icon; return this; }
			public Builder SetContentTitle(string title) { notification.Extras.PutString(Android.App.Notification.ExtraTitle, title); return this; }
			public Builder SetContentText(string text) { notification.Extras.PutString(Android.App.Notification.ExtraText, text); return this; }
			public Builder SetAutoCancel(bool autoCancel) { AutoCancel = autoCancel; return this; }
			public Builder SetContentIntent(Android.App.PendingIntent intent) { notification.ContentIntent = intent; return this; }
			public Builder SetSound(Android.Net.Uri sound) { Sound = sound; return this; }
			public Builder SetWhen(long when) { notification.When = when; return this; }
			public Builder SetStyle(Style style) { Style = style; return this; }

			/// <summary>
			/// Build here returns the same Notification object on every call, carrying only the
			/// channel, title, text, content intent and time. The AndroidX builder makes a new
			/// Notification on each call, and it also applies the small icon, the auto-cancel flag,
			/// the sound and the style, which this stub only keeps on the builder.
			/// </summary>
			public Android.App.Notification Build() => notification;
		}

		public abstract class Style : Java.Lang.Object
		{
		}

		public class BigPictureStyle : Style
		{
			public Android.Graphics.Bitmap Picture { get; private set; }
			public string SummaryText { get; private set; }

			public BigPictureStyle BigPicture(Android.Graphics.Bitmap picture) { Picture = picture; return this; }
			public BigPictureStyle SetSummaryText(string text) { SummaryText = text; return this; }
		}

		public class BigTextStyle : Style
		{
			public string Text { get; private set; }

			public BigTextStyle BigText(string text) { Text = text; return this; }
		}
	}
}
