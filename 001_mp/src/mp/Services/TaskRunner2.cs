using System;
using System.Threading.Tasks;

namespace mp.Services
{
    /// <summary>
    /// Runs a service's async work on the calling thread to its end. An IntentService handles its
    /// intents one at a time on its own worker thread, so waiting there blocks no screen, and what
    /// the work throws comes out of the handler.
    /// </summary>
    static class TaskRunner2
    {
        public static void Run(Func<Task> work)
        {
            work().GetAwaiter().GetResult();
        }
    }
}
