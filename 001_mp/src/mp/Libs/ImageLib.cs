/*
 * Bitmap helpers that rotate an image with a matrix, scale it with optional aspect preservation,
 * and read a photo's EXIF rotation as degrees.
 */
using Android.Graphics;
using Android.Media;
using System;
using System.Linq;

namespace mp.Libs
{
	public class ImageLib
	{
		/// <summary>
		/// Rotates by angle degrees through a post-rotation matrix over the whole bitmap, with
		/// filtering on.
		/// </summary>
		public static Bitmap Rotate(Bitmap image, int angle)
		{
			var matrix = new Matrix();
			matrix.PostRotate(angle);

			Bitmap r = Bitmap.CreateBitmap(image, 0, 0, image.Width, image.Height, matrix, true);

			return r;
		}

		/// <summary>
		/// A 400x200 image fitted to 100x100 gives ratios 0.25 and 0.5; with the aspect kept, both
		/// become 0.25 and the result is 100x50, otherwise 100x100. The cast to int truncates
		/// fractions.
		/// </summary>
		public static Bitmap Resize(Bitmap image, int width, int height, bool maintainaspectratio)
		{
			float widthRatio = (float)width / (float)image.Width;
			float heightRatio = (float)height / (float)image.Height;
			if (maintainaspectratio) {
				var f = Math.Min(widthRatio, heightRatio);
				widthRatio = f;
				heightRatio = f;
			}
			int newWidth = (int)(image.Width * widthRatio);
			int newHeight = (int)(image.Height * heightRatio);

			Bitmap bmOut = Bitmap.CreateScaledBitmap(image, newWidth, newHeight, true);

			return bmOut;
		}

		/// <summary>
		/// Returns 90, 180 or 270 for the matching EXIF rotation tags, and 0 otherwise, including
		/// for unreadable files, a missing tag and mirrored orientations.
		/// </summary>
		public static int GetExifOrientation(string filepath)
		{
			var degree = 0;
			ExifInterface exif = null;

			try {
				exif = new ExifInterface(filepath);
			}
			catch (Java.IO.IOException) {
			}

			if (exif != null) {
				var orientation = exif.GetAttributeInt(ExifInterface.TagOrientation, -1);
				if (orientation != -1) {
					// We only recognize a subset of orientation tag values
					switch (orientation) {
						case (int)Orientation.Rotate90:
							degree = 90;
							break;
						case (int)Orientation.Rotate180:
							degree = 180;
							break;
						case (int)Orientation.Rotate270:
							degree = 270;
							break;
					}

				}
			}

			return degree;
		}
	}
}
