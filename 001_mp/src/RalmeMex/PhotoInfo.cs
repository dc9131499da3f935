/*
 * One photo's index, extension and three URLs. The constructor sets the index to zero and every
 * string to empty.
 */
using System;
namespace RalmeMex
{
	public class PhotoInfo
	{
		public int Index;
		public string Ext;
		public string FullSizeUrl;
		public string ThumbUrl;
		public string PhotoUrl;

		public PhotoInfo()
		{
			Index = 0;
			Ext = "";
			FullSizeUrl = "";
			ThumbUrl = "";
			PhotoUrl = "";
		}
	}
}
