/*
 * Carries a single picture URL. The property performs no checks and starts null.
 */
using Newtonsoft.Json;

namespace RalmeMex
{
	public class ProfilePictureRequest
	{
		private string m_pictureUrl;
		#region Properties.
		public string PictureUrl
		{
			get { return m_pictureUrl; }
			set { m_pictureUrl = value; }
		}
		#endregion // Properties.

		public ProfilePictureRequest()
		{
		}
	}
}
