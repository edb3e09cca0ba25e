using System.Threading;

namespace ZaldeVio.DbServer
{
    /// <summary>
    /// Thin wrapper so event opening can be replaced in tests.
    /// </summary>
    public class EventWaitHandleWrapper : IEventWaitHandle
    {
        /// <summary>
        /// Opens the parent's named event, or creates it where there is none to open: Mono keeps named events
        /// inside one process, so a server started beside the kernel (with its ExternalDbUrl) makes its own.
        /// </summary>
        public EventWaitHandle OpenExisting(string name)
        {
            return new EventWaitHandle(false, EventResetMode.ManualReset, name);
        }
    }
}
