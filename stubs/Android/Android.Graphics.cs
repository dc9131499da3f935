// Stand-in for Android.Graphics: Color as a packed ARGB value, Rect, the PorterDuff mode a tint is set
// with, Bitmap with its pixels held by SkiaSharp (decoded by BitmapFactory, scaled, turned through a
// Matrix, written as JPEG), and Drawable, which knows only the resource it was made from and the tint
// set on it. Nothing is drawn on screen.
using SkiaSharp;

namespace Android.Graphics
{
	public struct Color
	{
		readonly int argb;

		public Color(int argb) => this.argb = argb;

		public byte A => (byte)((argb >> 24) & 0xFF);
		public byte R => (byte)((argb >> 16) & 0xFF);
		public byte G => (byte)((argb >> 8) & 0xFF);
		public byte B => (byte)(argb & 0xFF);

		public int ToArgb() => argb;

		public static Color Transparent => new Color(0);

		// Fully opaque.
		public static Color Rgb(int red, int green, int blue) => new Color(unchecked((int)0xFF000000) | ((red & 0xFF) << 16) | ((green & 0xFF) << 8) | (blue & 0xFF));

		public static int GetRedComponent(int color) => (color >> 16) & 0xFF;
		public static int GetGreenComponent(int color) => (color >> 8) & 0xFF;
		public static int GetBlueComponent(int color) => color & 0xFF;

		public override string ToString() => $"#{argb:X8}";

		public static Color Argb(int alpha, int red, int green, int blue) => new Color(((alpha & 0xFF) << 24) | ((red & 0xFF) << 16) | ((green & 0xFF) << 8) | (blue & 0xFF));
	}

	// Right and bottom are exclusive.
	public class Rect : Java.Lang.Object
	{
		public int Left { get; set; }
		public int Top { get; set; }
		public int Right { get; set; }
		public int Bottom { get; set; }

		internal void Set(int left, int top, int right, int bottom)
		{
			Left = left;
			Top = top;
			Right = right;
			Bottom = bottom;
		}

		public void Offset(int dx, int dy) => Set(Left + dx, Top + dy, Right + dx, Bottom + dy);

		// An empty rectangle contains nothing.
		public bool Contains(int x, int y) => Left < Right && Top < Bottom && x >= Left && x < Right && y >= Top && y < Bottom;
	}

	public class Matrix : Java.Lang.Object
	{
		// The rotation in degrees that PostRotate added up.
		internal float Degrees { get; private set; }

		public bool PostRotate(float degrees)
		{
			Degrees += degrees;
			return true;
		}
	}

	// Its pixels, held by SkiaSharp.
	public class Bitmap : Java.Lang.Object
	{
		internal Bitmap(SKBitmap pixels) => Pixels = pixels;

		internal SKBitmap Pixels { get; }

		public int Width => Pixels.Width;
		public int Height => Pixels.Height;

		// Transparent.
		public static Bitmap CreateBitmap(int width, int height, Config config) => new Bitmap(new SKBitmap(width, height));

		// The part of source given, turned by the matrix's degrees about its centre: its size is the bounds of the turned part.
		public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter)
		{
			float degrees = m?.Degrees ?? 0;
			double rad = degrees * System.Math.PI / 180;
			double cos = System.Math.Abs(System.Math.Round(System.Math.Cos(rad), 9)), sin = System.Math.Abs(System.Math.Round(System.Math.Sin(rad), 9));
			var turned = new SKBitmap((int)System.Math.Round(width * cos + height * sin), (int)System.Math.Round(width * sin + height * cos));
			using (var canvas = new SKCanvas(turned))
			{
				canvas.Translate(turned.Width / 2f, turned.Height / 2f);
				canvas.RotateDegrees(degrees);
				canvas.DrawBitmap(source.Pixels, new SKRect(x, y, x + width, y + height), new SKRect(-width / 2f, -height / 2f, width / 2f, height / 2f), Sampling(filter), null);
			}
			return new Bitmap(turned);
		}

		public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter) => new Bitmap(src.Pixels.Resize(new SKSizeI(dstWidth, dstHeight), Sampling(filter)));

		static SKSamplingOptions Sampling(bool filter) => new SKSamplingOptions(filter ? SKFilterMode.Linear : SKFilterMode.Nearest);

		public enum Config
		{
			Argb8888 = 5,
		}

		// Writes the pixels as a JPEG (the one format the app asks for) at that quality.
		public bool Compress(CompressFormat format, int quality, System.IO.Stream stream) => Pixels.Encode(stream, SKEncodedImageFormat.Jpeg, quality);

		public enum CompressFormat
		{
			Jpeg = 0,
		}
	}

	public class PorterDuff : Java.Lang.Object
	{
		public enum Mode
		{
			SrcIn = 5,
		}
	}

	[System.Flags]
	public enum PaintFlags
	{
		AntiAlias = 1,
		UnderlineText = 8,
		StrikeThruText = 16,
	}
}

namespace Android.Graphics.Drawables
{
	// Made by ContextCompat/AppCompatResources from a drawable resource; keeps the tint set on it.
	public class Drawable : Java.Lang.Object
	{
		internal Drawable(int resourceId) => ResourceId = resourceId;

		internal int ResourceId { get; }
		internal int? Tint { get; private set; }
		internal PorterDuff.Mode TintMode { get; private set; } = PorterDuff.Mode.SrcIn;

		public virtual void SetTint(int tintColor) => Tint = tintColor;
		public virtual void SetTintMode(PorterDuff.Mode tintMode) => TintMode = tintMode;
	}

	public class ColorDrawable : Drawable
	{
		public ColorDrawable(Color color) : base(0) => Color = color;

		public Color Color { get; }
	}
}

namespace Android.Graphics
{
	// A stream that holds no image gives no bitmap.
	public static class BitmapFactory
	{
		public static Bitmap DecodeStream(System.IO.Stream stream)
		{
			var pixels = SKBitmap.Decode(stream);
			return pixels == null ? null : new Bitmap(pixels);
		}
	}
}
