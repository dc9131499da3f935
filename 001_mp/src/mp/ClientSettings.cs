using System.Threading;
using Android.Content;

namespace mp
{
	/// <summary>
	/// What a screen's requests are cancelled by.
	/// </summary>
	public static class ClientSettings
	{
		/// <summary>
		/// The cancellation token of requests made for this host: already cancelled when the host is
		/// missing, finishing or destroyed, so the client gives such a request up at once instead of
		/// answering a screen that has closed.
		/// </summary>
		public static CancellationToken Get(Context host)
		{
			return host.IsSafe() ? CancellationToken.None : new CancellationToken(true);
		}
	}
}
