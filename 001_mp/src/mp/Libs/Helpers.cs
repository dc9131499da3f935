/*
 * Static Android helpers for dialogs, error text boxes, encrypted cache file I/O, sounds, version
 * and device identifiers, and Play Store forwarding. Dialog buttons report back through two
 * listener types: DialogListener forwards the pressed button to a ButtonClickEventHandler, and
 * DialogListenerAsync runs a plain action, which ShowDialogAsync uses to release a wait handle.
 * The dialog, toast and Play Store helpers first check IsSafe on the context or activity and
 * return quietly when it fails. Dialog Show calls catch WindowManagerBadTokenException, so a
 * window that is going away does not crash the caller.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Media;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Content.Res;
using Android.Gms.Common;
using AndroidX.Core.Content;
using AndroidX.Core.Content.PM;
using AndroidX.Core.Graphics.Drawable;
using Google.Ads.Identifier;
using Android.Provider;
using Java.Lang;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;
using AndroidUri = Android.Net.Uri;
using System.Security.Cryptography;

namespace mp.Libs
{
	public class Helpers
	{
		/// <summary>
		/// One instance serves each button of a dialog, so the handler tells buttons apart only by
		/// the which value Android passes, such as the negative BUTTON_POSITIVE and BUTTON_NEGATIVE
		/// constants.
		/// </summary>
		public class DialogListener : Java.Lang.Object, IDialogInterfaceOnClickListener
		{
			private ButtonClickEventHandler _eh;

			public DialogListener(ButtonClickEventHandler eh)
			{
				_eh = eh;
			}

			public void OnClick(Android.Content.IDialogInterface dialog, int which)
			{
				// Reading the field into a local first means the null check and the call see the
				// same handler.
				var h = _eh;
				h?.Invoke(this, new ButtonClickEventArgs(which));
			}
		}

		/// <summary>
		/// Ignores which button was pressed; each button gets its own instance with its own action,
		/// which is how ShowDialogAsync tells the positive button from the negative one.
		/// </summary>
		public class DialogListenerAsync : Java.Lang.Object, IDialogInterfaceOnClickListener
		{
			private Action _clickAction;

			public DialogListenerAsync(Action clickAction)
			{
				_clickAction = clickAction;
			}

			public void OnClick(Android.Content.IDialogInterface dialog, int which)
			{
				_clickAction?.Invoke();
			}
		}

		public const int ErrorImage = Resource.Drawable.no_image;

		public const int NoImage = Resource.Drawable.no_image;
		public const int NoImageBg = Resource.Drawable.no_image_bg;
		public const int NoImageCirc = Resource.Drawable.no_image_circ;
		public const int PlaceholderImage = Resource.Drawable.placeholder_image;

		public const int NoProfileImage = Resource.Drawable.no_profile_image;
		public const int NoProfileImageBg = Resource.Drawable.no_profile_image_bg;

		/// <summary>
		/// Prefixes each error with "* " and joins them with carriage returns, e.g. {"a","b"} gives
		/// "* a\r* b"; an empty array gives an empty string.
		/// </summary>
		public static string FormatErrorsForTextBox(string[] errors)
		{
			return string.Join("\r", errors.Select(kc => "* " + kc));
		}

		private static readonly object Sync = new object();

		/// <summary>
		/// The dialog is built inside RunOnUiThread, so this may be called from any thread; it
		/// returns before the user answers and reports clicks only through eh. Captions are fixed
		/// English strings.
		/// </summary>
		public static void ShowDialog(Activity activity, string title, string msg, DialogType dlgType, ButtonClickEventHandler eh = null, bool cancelable = true)
		{
			if (!activity.IsSafe()) return;

			activity.RunOnUiThread(() => {
				var adb = new AlertDialog.Builder(activity);
				adb.SetMessage(msg);
				if (!string.IsNullOrEmpty(title)) {
					adb.SetTitle(title);
				}
				switch (dlgType) {
					case DialogType.OK:
						adb.SetPositiveButton("Ok", new DialogListener(eh));
						break;
					case DialogType.OKCancel:
						adb.SetPositiveButton("Ok", new DialogListener(eh));
						adb.SetNegativeButton("Cancel", new DialogListener(eh));
						break;
					case DialogType.RetryCancel:
						adb.SetPositiveButton("Retry", new DialogListener(eh));
						adb.SetNegativeButton("Cancel", new DialogListener(eh));
						break;
					case DialogType.YesNo:
						adb.SetPositiveButton("Yes", new DialogListener(eh));
						adb.SetNegativeButton("No", new DialogListener(eh));
						break;
				}
				// When cancelable, back or an outside touch dismisses the dialog without calling
				// eh, because no cancel listener is attached here.
				adb.SetCancelable(cancelable);
				// A bad window token, as when the activity is finishing, makes Show throw; the
				// dialog is then dropped without a callback.
				try {
					adb.Show();
				}
				catch (WindowManagerBadTokenException) {
					return;
				}
			});
		}

		/// <summary>
		/// Unlike ShowDialog, this runs on the calling thread, which must be the UI thread, and
		/// takes its captions from StringLookup. If dlgResId is above zero, a custom layout is
		/// inflated and its optional dialog_image, dialog_title and dialog_message views are
		/// filled. Otherwise the builder's plain title and message are used.
		/// </summary>
		public static void ShowCustomDialog(Android.Content.Context context, string title, string msg, DialogType dlgType, int dlgResId, bool centerButtons, bool cancelable, int iconResId, ButtonClickEventHandler eh = null, string imageUrl = "", bool roundImage = false)
		{
			// A cancel (back or outside touch) reaches eh as the negative button, so callers see
			// the same code as a press of Cancel.
			EventHandler onCancelled = (o, e) => eh?.Invoke(o, new ButtonClickEventArgs((int)DialogButtonType.Negative));

			if (!context.IsSafe()) return;

			AlertDialog.Builder adb;
			if (centerButtons) {
				// Centered buttons also switch the dialog to DialogTheme through a
				// ContextThemeWrapper.
				var ctw = new ContextThemeWrapper(context, Resource.Style.DialogTheme);
				adb = new AlertDialog.Builder(ctw);
			}
			else {
				adb = new AlertDialog.Builder(context);
			}

			adb.SetCancelable(cancelable);
			switch (dlgType) {
				case DialogType.OK:
					adb.SetPositiveButton(StringLookup.GetString(13825), new DialogListener(eh));
					break;
				case DialogType.OKCancel:
					adb.SetPositiveButton(StringLookup.GetString(13825), new DialogListener(eh));
					adb.SetNegativeButton(StringLookup.GetString(13838), new DialogListener(eh));
					break;
				case DialogType.RetryCancel:
					adb.SetPositiveButton(StringLookup.GetString(13847), new DialogListener(eh));
					adb.SetNegativeButton(StringLookup.GetString(13838), new DialogListener(eh));
					break;
				case DialogType.YesNo:
					adb.SetPositiveButton(StringLookup.GetString(13841), new DialogListener(eh));
					adb.SetNegativeButton(StringLookup.GetString(13853), new DialogListener(eh));
					break;
			}

			if (dlgResId > 0) {
				var v = LayoutInflater.FromContext(context).Inflate(dlgResId, null);
				if (v != null) {
					var imageView = v.FindViewById<ImageView>(Resource.Id.dialog_image);
					if (imageView != null) {
						// The icon resource takes precedence; the URL is loaded only when
						// iconResId is zero or less.
						if (iconResId <= 0 && !string.IsNullOrEmpty(imageUrl)) {
							imageView.LoadImage(imageUrl, -1, -1, roundImage, roundImage);
						}
						else if (iconResId > 0) {
							imageView.SetImageDrawable(AppCompatResources.GetDrawable(context, iconResId));
						}
					}

					var tv1 = v.FindViewById<TextView>(Resource.Id.dialog_title);
					if (tv1 != null) {
						tv1.Text = title;
					}

					var tv2 = v.FindViewById<TextView>(Resource.Id.dialog_message);
					if (tv2 != null) {
						tv2.Text = msg;
					}
				}

				adb.SetView(v);
			}
			else {
				adb.SetTitle(title);
				adb.SetMessage(msg);
			}

			var dlg = adb.Create();
			dlg.CancelEvent += onCancelled;
			try {
				dlg.Show();
			}
			catch (WindowManagerBadTokenException) {
				return;
			}
			// Centering runs only after Show succeeds, since an AlertDialog creates its buttons
			// when it is shown.
			if (centerButtons) {
				dlg.WithCenteredButtons();
			}
		}

		/// <summary>
		/// Maps sections 1 to 4 to their icons; any other value, including 0 or a negative one,
		/// falls back to the first icon.
		/// </summary>
		public static int GetIconForSection(long section)
		{
			switch (section) {
				case 1:
					return Resource.Drawable.section_icon_1;
				case 2:
					return Resource.Drawable.section_icon_2;
				case 3:
					return Resource.Drawable.section_icon_3;
				case 4:
					return Resource.Drawable.section_icon_4;
				default:
					return Resource.Drawable.section_icon_1;
			}
		}

		/// <summary>
		/// Returns null when the app-specific external directory for dirType is unavailable. A
		/// missing leading dot is added, so "jpg" and ".jpg" both give a name ending in ".jpg".
		/// CreateTempFile creates the empty file on disk.
		/// </summary>
		public static Java.IO.File GetTempFile(Android.Content.Context context, string dirType, string prefix, string extension)
		{
			var tempPath = context.GetExternalFilesDir(dirType);
			if (tempPath == null) {
				return null;
			}
			if (!extension.StartsWith(".")) {
				extension = "." + extension;
			}
			var tempFile = Java.IO.File.CreateTempFile(prefix, extension, tempPath);

			return tempFile;
		}

		/// <summary>
		/// On success it hides and clears the box. On failure it shows the box with the formatted
		/// errors, or with one default message when the array is empty.
		/// </summary>
		public static void ShowErrors(TextView errorbox, bool success, string[] errors)
		{
			if (success) {
				errorbox.Visibility = ViewStates.Gone;
				errorbox.Text = "";
			}
			else {
				errorbox.Visibility = ViewStates.Visible;
				if (errors.Length > 0) {
					errorbox.Text = FormatErrorsForTextBox(errors);
				}
				else {
					errorbox.Text = FormatErrorsForTextBox(new[] { "Ein Fehler ist aufgetreten" });
				}
			}
		}

		public static void ClearErrors(TextView errorbox)
		{
			errorbox.Text = "";
			errorbox.Visibility = ViewStates.Gone;
		}

		/// <summary>
		/// Resolves to true only when the positive button is pressed. A pool task posts the dialog
		/// to the UI thread and then blocks on a manual-reset wait handle until a button, a failed
		/// Show or an unsafe activity sets it. Awaiting that task keeps the calling thread free
		/// meanwhile.
		/// </summary>
		public static async System.Threading.Tasks.Task<bool> ShowDialogAsync(Activity activity, string title, string msg, DialogType dlgType, int dlgResId = 0, int iconResId = 0, bool centerButtons = false)
		{
			if (!activity.IsSafe()) return false;

			// Written on the UI thread by the button actions or failure paths, and read here only
			// after the wait handle has been set.
			bool r = false;

			EventWaitHandle waitHandle = new EventWaitHandle(false, EventResetMode.ManualReset);

			await System.Threading.Tasks.Task.Run(() => {
				activity.RunOnUiThread(() => {
					AlertDialog.Builder adb;
					if (centerButtons) {
						var ctw = new ContextThemeWrapper(activity, Resource.Style.DialogTheme);
						adb = new AlertDialog.Builder(ctw);
					}
					else {
						adb = new AlertDialog.Builder(activity);
					}
					using (adb) {
						Action buttonOk = () => { r = true; waitHandle.Set(); };
						Action buttonCancel = () => { r = false; waitHandle.Set(); };

						// Not cancelable, so the wait can end only through a button or the failure
						// paths below; a back press would otherwise close the dialog without
						// setting the handle.
						adb.SetCancelable(false);

						string btnPositive = "";
						string btnNegative = "";
						switch (dlgType) {
							case DialogType.OK:
								btnPositive = StringLookup.GetString(14700);
								break;
							case DialogType.OKCancel:
								btnPositive = StringLookup.GetString(14700);
								btnNegative = StringLookup.GetString(14697);
								break;
							case DialogType.RetryCancel:
								btnPositive = StringLookup.GetString(14706);
								btnNegative = StringLookup.GetString(14697);
								break;
							case DialogType.YesNo:
								btnPositive = StringLookup.GetString(14716);
								btnNegative = StringLookup.GetString(14712);
								break;
						}

						if (dlgResId > 0) {
							var v = LayoutInflater.FromContext(activity).Inflate(dlgResId, null);
							if (v != null) {
								var imageView = v.FindViewById<ImageView>(Resource.Id.dialog_image);
								if (imageView != null && iconResId > 0) {
									imageView.SetImageDrawable(AppCompatResources.GetDrawable(activity, iconResId));
								}

								var tv1 = v.FindViewById<TextView>(Resource.Id.dialog_title);
								if (tv1 != null) {
									tv1.Text = title;
								}

								var tv2 = v.FindViewById<TextView>(Resource.Id.dialog_message);
								if (tv2 != null) {
									tv2.Text = msg;
								}
							}

							adb.SetView(v);
						}
						else {
							adb.SetTitle(title);
							adb.SetMessage(msg);
						}

						// A caption left empty by the switch means no button of that kind; for
						// DialogType.OK only the positive button is added.
						if (btnPositive.Length > 0) {
							adb.SetPositiveButton(btnPositive, new DialogListenerAsync(buttonOk));
						}
						if (btnNegative.Length > 0) {
							adb.SetNegativeButton(btnNegative, new DialogListenerAsync(buttonCancel));
						}

						var dlg = adb.Create();
						// Checked again because the activity may close between posting and running
						// on the UI thread; in that case the handle is set with r still false.
						if (activity.IsSafe()) {
							try {
								dlg.Show();
							}
							catch (WindowManagerBadTokenException) {
								r = false;
								waitHandle.Set();
								return;
							}
							if (centerButtons) {
								dlg.WithCenteredButtons();
							}
						}
						else {
							waitHandle.Set();
						}
					}
				});

				// Blocks this pool thread, not the UI thread, until one of the paths above sets
				// the handle.
				waitHandle.WaitOne();
			});

			return r;
		}

		/// <summary>
		/// Reads only the first line of the cache file, so the encrypted text must be stored on one
		/// line. Returns null on a Java I/O error such as a missing file, and otherwise the result
		/// of AesCipher.Decrypt.
		/// </summary>
		public static async System.Threading.Tasks.Task<string> ReadCacheFile(Android.Content.Context context)
		{
			Diagnostics2.Log(string.Format("EnterReadCacheFile {0}", DateTime.UtcNow));
			var sb = new Java.Lang.StringBuilder();
			try {
				var file = new Java.IO.File(context.CacheDir, StringLookup.GetString(14765));
				var fr = new Java.IO.FileReader(file);
				var reader = new Java.IO.BufferedReader(fr);
				var line = await reader.ReadLineAsync();
				sb.Append(line);
			}
			catch (Java.IO.IOException) {
				return null;
			}
			Diagnostics2.Log(string.Format("BeforeDecrypt {0}", DateTime.UtcNow));
			var ss = sb.ToString();
			var s = AesCipher.Decrypt(ss);
			Diagnostics2.Log(string.Format("ExitReadCacheFile {0}", DateTime.UtcNow));
			return s;
		}

		/// <summary>
		/// Encrypts s with AesCipher and writes it to the cache file, replacing any old contents.
		/// Returns false on a Java I/O error; exceptions of other types propagate.
		/// </summary>
		public static async System.Threading.Tasks.Task<bool> SaveCacheFile(Android.Content.Context context, string s)
		{
			try {
				var ss = AesCipher.Encrypt(s);
				var file = new Java.IO.File(context.CacheDir, StringLookup.GetString(14785));
				var writer = new Java.IO.FileWriter(file);

				await writer.WriteAsync(ss);
				writer.Close();
			}
			catch (Java.IO.IOException) {
				return false;
			}

			return true;
		}

		public static void SafeToast(Context context, string message, ToastLength length)
		{
			if (context.IsSafe()) {
				Toast.MakeText(context, message, length).Show();
			}
		}

		/// <summary>
		/// relativeUri is appended right after the package name, so it must begin with "/", e.g.
		/// "/raw/beep". Prepare loads the sound synchronously, and the player releases itself when
		/// playback completes.
		/// </summary>
		public static void PlaySound(Android.Content.Context context, string relativeUri, AudioContentType audioContentType, Android.Media.Stream streamType)
		{
			var uri = Android.Net.Uri.Parse("android.resource://" + context.PackageName + relativeUri);
			var mediaPlayer = new MediaPlayer();
			mediaPlayer.SetDataSource(context, uri);
			mediaPlayer.SetAudioAttributes(new AudioAttributes.Builder().SetLegacyStreamType(streamType).SetContentType(audioContentType).Build());
			mediaPlayer.Prepare();
			mediaPlayer.Completion += (sender, e) => mediaPlayer.Release();
			mediaPlayer.Start();
		}

		/// <summary>
		/// Never throws: any failure leaves versionname as "" and versionnum as -1. The long
		/// version code is cast to int, which keeps only its low 32 bits.
		/// </summary>
		public static void GetVersionInfo(Context context, out string versionname, out int versionnum)
		{
			versionname = "";
			versionnum = -1;
			try {
				var pInfo = context.PackageManager.GetPackageInfo(context.PackageName, 0);
				if (pInfo != null) {
					versionnum = (int)PackageInfoCompat.GetLongVersionCode(pInfo);
					versionname = pInfo.VersionName;
				}
			}
			catch {
			}
		}

		public static void StartGooglePlayUpdate(Context context)
		{
			ForwardToPlayStore(context);
		}

		/// <summary>
		/// Tries the market: link first; if no app handles it, falls back to the web store page.
		/// </summary>
		public static void ForwardToPlayStore(Context context)
		{
			if (context.IsSafe()) {
				string appPackageName = context.PackageName;
				try {
					context.StartActivity(new Intent(Intent.ActionView, AndroidUri.Parse("market://details?id=" + appPackageName)));
				}
				catch (ActivityNotFoundException) {
					context.StartActivity(new Intent(Intent.ActionView, AndroidUri.Parse("https://play.google.com/store/apps/details?id=" + appPackageName)));
				}
			}
		}

		/// <summary>
		/// The drawable is wrapped, and the wrapper gets SrcIn tint mode and the color resolved
		/// from colorId.
		/// </summary>
		public static Android.Graphics.Drawables.Drawable GetTintedDrawable(Context context, int resId, int colorId)
		{
			var d = ContextCompat.GetDrawable(context, resId);
			var wrap = DrawableCompat.Wrap(d);
			DrawableCompat.SetTintMode(wrap, Android.Graphics.PorterDuff.Mode.SrcIn);
			DrawableCompat.SetTint(wrap, ContextCompat.GetColor(context, colorId));
			return d;
		}

		public static string GetUserAgent(Context context)
		{
			Helpers.GetVersionInfo(context, out var v, out var n);
			// Only the numeric version code is used; the arguments fill the looked-up format
			// string in this order: version code, OS release, SDK level, manufacturer, model.
			var r = string.Format(StringLookup.GetString(14034), n, Build.VERSION.Release, (int)Build.VERSION.SdkInt, Build.Manufacturer, Build.Model);
			return r;
		}

		/// <summary>
		/// Prefers the advertising ID and falls back to the Android ID when it is empty or the
		/// lookup throws a Java exception. The result can still be empty or null, which is only
		/// logged.
		/// </summary>
		public static string GetDeviceId()
		{
			var id = "";
			try {
				var adInfo = Google.Ads.Identifier.AdvertisingIdClient.GetAdvertisingIdInfo(Application.Context);
				id = adInfo.Id;
			}
			catch (Android.Gms.Common.GooglePlayServicesNotAvailableException) {
				
			}
			catch (Java.Lang.Exception) {
			}
			if (string.IsNullOrEmpty(id)) {
				id = GetAndroidId();
			}
			if (string.IsNullOrEmpty(id)) {
				Diagnostics2.Log("No device id");
			}
			return id;
		}

		private static string GetAndroidId()
		{
			var AndroidId = Android.Provider.Settings.Secure.GetString(Application.Context.ContentResolver, Android.Provider.Settings.Secure.AndroidId);
			return AndroidId;
		}

		public static void ShowAgenciesOnlyDialog(Activity activity, EventHandler onDismiss)
		{
			// onDismiss is optional; when given, it is subscribed before the dialog is shown.
			var dlg = new AgenciesOnlyDialog(activity);
			if (onDismiss != null) {
				dlg.Dismissed += onDismiss;
			}
			dlg.ShowDialog();
		}
	}

	/// <summary>
	/// Holds the which value of the clicked dialog button, or DialogButtonType.Negative cast to int
	/// when a custom dialog is cancelled.
	/// </summary>
	public class ButtonClickEventArgs : System.EventArgs
	{
		public int Button;

		public ButtonClickEventArgs(int button)
		{
			Button = button;
		}
	}

	public class SimpleMessageEventArgs : System.EventArgs
	{
		public string Button;
		public SimpleMessageEventArgs(string button)
		{
			Button = button;
		}
	}
}
