// Stand-in for Glide (Bumptech.Glide): a load into an ImageView completes without an image. Into shows
// the placeholder at once; the main looper then completes the load: the request listener hears that it
// failed and, unless it answers that it handled that, the error image shows when one is set. Preload
// does nothing. Nothing is fetched. A load submitted as a bitmap decodes a file on the device (SkiaSharp,
// through Android.Graphics.Bitmap), fitted within the override size under FitCenter. Also the request
// listener contract and the types its calls name (GlideException, ITarget, DataSource) and the disk
// cache strategies.
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Bumptech.Glide.Request;

namespace Bumptech.Glide
{
	public class Glide : Java.Lang.Object
	{
		Glide()
		{
		}

		// As Glide does, a destroyed activity cannot start a load.
		public static RequestManager With(Context context)
		{
			if (context == null)
				throw new Java.Lang.IllegalArgumentException("You cannot start a load on a null Context");
			if (Android.Views.ContextThemeWrapper.Unwrap(context) is Activity activity && activity.IsDestroyed)
				throw new Java.Lang.IllegalArgumentException("You cannot start a load for a destroyed activity");
			return new RequestManager(context);
		}
	}

	public class RequestManager : Java.Lang.Object
	{
		internal RequestManager(Context context)
		{
		}

		public RequestBuilder Load(string url) => new RequestBuilder(url, new RequestOptions());

		public RequestManager AsBitmap() => this;
	}

	public class RequestBuilder : Java.Lang.Object
	{
		readonly RequestOptions options;
		IRequestListener listener;

		internal RequestBuilder(string url, RequestOptions options)
		{
			Url = url;
			this.options = options;
		}

		internal string Url { get; }

		// A new builder with these options over the ones set before.
		public RequestBuilder Apply(RequestOptions requestOptions) => new RequestBuilder(Url, options.With(requestOptions)) { listener = listener };

		// A new builder whose request this listener hears.
		public RequestBuilder Listener(IRequestListener requestListener) => new RequestBuilder(Url, options) { listener = requestListener };

		// Warms the caches on a device; here there is nothing to fetch.
		public void Preload()
		{
		}

		public void Into(ImageView view)
		{
			if (!Looper.MainLooper.IsCurrentThread)
				throw new Java.Lang.IllegalArgumentException("You must call this method on the main thread");
			if (view == null)
				throw new Java.Lang.IllegalArgumentException("You must pass in a non null View");
			if (options.Placeholder > 0)
				view.SetImageResource(options.Placeholder);
			new Handler(Looper.MainLooper).Post(() =>
			{
				bool handled = listener?.OnLoadFailed(new Bumptech.Glide.Load.Engine.GlideException("Failed to load resource"), Url == null ? null : new Java.Lang.String(Url), null, true) ?? false;
				if (!handled && options.Error > 0)
					view.SetImageResource(options.Error);
			});
		}

		public FutureTarget Submit() => new FutureTarget(Url, options);
	}
}

namespace Bumptech.Glide.Request
{
	// What a request is told; later options replace earlier ones.
	public class RequestOptions : Java.Lang.Object
	{
		internal int Placeholder { get; private set; }
		internal int Error { get; private set; }
		internal int TimeoutMs { get; private set; }
		internal bool FitCenter { get; private set; }
		internal bool CenterCrop { get; private set; }
		internal bool CircleCrop { get; private set; }
		internal Bumptech.Glide.Load.Engine.DiskCacheStrategy DiskCache { get; private set; }
		internal int Width { get; private set; }
		internal int Height { get; private set; }

		public static RequestOptions PlaceholderOf(int resourceId) => new RequestOptions { Placeholder = resourceId };
		public static RequestOptions ErrorOf(int resourceId) => new RequestOptions { Error = resourceId };
		public static RequestOptions FitCenterTransform() => new RequestOptions { FitCenter = true };
		public static RequestOptions CenterCropTransform() => new RequestOptions { CenterCrop = true };
		public static RequestOptions CircleCropTransform() => new RequestOptions { CircleCrop = true };
		public static RequestOptions TimeoutOf(int timeoutMs) => new RequestOptions { TimeoutMs = timeoutMs };
		public static RequestOptions DiskCacheStrategyOf(Bumptech.Glide.Load.Engine.DiskCacheStrategy strategy) => new RequestOptions { DiskCache = strategy };

		internal RequestOptions With(RequestOptions other) => new RequestOptions
		{
			Placeholder = other.Placeholder > 0 ? other.Placeholder : Placeholder,
			Error = other.Error > 0 ? other.Error : Error,
			TimeoutMs = other.TimeoutMs > 0 ? other.TimeoutMs : TimeoutMs,
			FitCenter = FitCenter || other.FitCenter,
			CenterCrop = CenterCrop || other.CenterCrop,
			CircleCrop = CircleCrop || other.CircleCrop,
			DiskCache = other.DiskCache ?? DiskCache,
			Width = other.Width > 0 ? other.Width : Width,
			Height = other.Height > 0 ? other.Height : Height,
		};

		public static RequestOptions OverrideOf(int width, int height) => new RequestOptions { Width = width, Height = height };
	}

	// A load run off the view, on a worker thread: a file on the device (its path or file:// address) is
	// decoded into a Bitmap, fitted within the override size under FitCenter, its aspect kept. A server's
	// address stays unloaded (nothing is fetched) and a file that is not an image gives no bitmap.
	public class FutureTarget : Java.Lang.Object
	{
		readonly string url;
		readonly RequestOptions options;

		internal FutureTarget(string url, RequestOptions options)
		{
			this.url = url;
			this.options = options;
		}

		public System.Threading.Tasks.Task<Java.Lang.Object> GetAsync() => System.Threading.Tasks.Task.Run<Java.Lang.Object>(() =>
		{
			string path = url != null && url.StartsWith("file://") ? new System.Uri(url).LocalPath : url;
			if (path == null || !System.IO.Path.IsPathRooted(path) || !System.IO.File.Exists(path))
				return null;
			Android.Graphics.Bitmap bitmap;
			using (var file = System.IO.File.OpenRead(path))
				bitmap = Android.Graphics.BitmapFactory.DecodeStream(file);
			if (bitmap == null || !options.FitCenter || options.Width <= 0 || options.Height <= 0)
				return bitmap;
			double scale = System.Math.Min((double)options.Width / bitmap.Width, (double)options.Height / bitmap.Height);
			return Android.Graphics.Bitmap.CreateScaledBitmap(bitmap, (int)System.Math.Round(bitmap.Width * scale), (int)System.Math.Round(bitmap.Height * scale), true);
		});
	}
}

namespace Bumptech.Glide.Request.Target
{
	public interface ITarget : Android.Runtime.IJavaObject
	{
	}
}

namespace Bumptech.Glide.Request
{
	public interface IRequestListener : Android.Runtime.IJavaObject
	{
		bool OnLoadFailed(Bumptech.Glide.Load.Engine.GlideException p0, Java.Lang.Object p1, Target.ITarget p2, bool p3);
		bool OnResourceReady(Java.Lang.Object p0, Java.Lang.Object p1, Target.ITarget p2, Bumptech.Glide.Load.DataSource p3, bool p4);
	}
}

namespace Bumptech.Glide.Load
{
	// Where a loaded resource came from.
	public sealed class DataSource : Java.Lang.Object
	{
		DataSource()
		{
		}
	}
}

namespace Bumptech.Glide.Load.Engine
{
	public sealed class DiskCacheStrategy : Java.Lang.Object
	{
		DiskCacheStrategy()
		{
		}

		public static DiskCacheStrategy All { get; } = new DiskCacheStrategy();
	}

	public class GlideException : Java.Lang.Exception
	{
		internal GlideException(string message) : base(message)
		{
		}
	}
}
