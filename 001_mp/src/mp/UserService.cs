using System;
using System.Net;
using System.Threading.Tasks;

namespace mp
{
	/// <summary>
	/// The signed-in user's session.
	/// </summary>
	public static class UserService
	{
		/// <summary>
		/// OK when a user is signed in; otherwise Unauthorized, after the caller's login handler has
		/// been told.
		/// </summary>
		public static Task<HttpStatusCode> CheckLoggedInAsync(Action<HttpStatusCode> onLoginRequired)
		{
			var statusCode = LocalCache.GetUserId() > 0 ? HttpStatusCode.OK : HttpStatusCode.Unauthorized;
			if (statusCode != HttpStatusCode.OK)
			{
				onLoginRequired(statusCode);
			}

			return Task.FromResult(statusCode);
		}
	}
}
