using System.Collections.Generic;
using RalmeMex;

/// <summary>
/// Turns completed API replies into the rows the screens list.
/// </summary>
static class APICompletionManager
{
    /// <summary>
    /// The threads of one page of the user's thread list; none when the reply holds no array.
    /// </summary>
    public static IEnumerable<ThreadItemInfo> GetThreadsForUser(ThreadsList threadsList)
    {
        return threadsList.Threads ?? new ThreadItemInfo[0];
    }
}
