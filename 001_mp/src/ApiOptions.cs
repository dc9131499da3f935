using System;
using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// The screen or service a client reports to: it asks the user whether to retry a failed request
/// and records exceptions.
/// </summary>
public interface ApiOptions
{
    Task<bool> LoadErrorAsync(int context, string title, string message, bool allowRetry, bool isConnectionError, EventWaitHandle dismiss);
    void LogException(Exception exception);
}
