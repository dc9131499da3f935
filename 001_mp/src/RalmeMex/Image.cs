/*
 * Describes one image URL with a size class, a position index and a main flag; SizeClass defaults
 * to FullSize, the 0 member.
 */
namespace RalmeMex
{
	public class Image
	{
		public enum ImageSizeClass
		{
			FullSize = 0,
			ThumbSize = 1,
		}

		public string Url;
		public ImageSizeClass SizeClass;
		public int Index;
		public bool Main;
	}
}
