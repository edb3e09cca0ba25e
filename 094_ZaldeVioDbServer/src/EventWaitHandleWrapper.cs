using System.Threading;

namespace ZaldeVio.DbServer
{
    /// <summary>
    /// Thin wrapper so event opening can be replaced in tests.
    /// </summary>
    public class EventWaitHandleWrapper : IEventWaitHandle
    {
        public EventWaitHandle OpenExisting(string name)
        {
            return EventWaitHandle.OpenExisting(name);
        }
    }
}
