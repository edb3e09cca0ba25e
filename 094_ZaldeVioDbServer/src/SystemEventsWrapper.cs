/*
 * Forwards add and remove to the static SystemEvents.SessionEnding, so subscriptions apply
 * process-wide.
 */
using Microsoft.Win32;

namespace ZaldeVio.DbServer
{
    public class SystemEventsWrapper : ISystemEvents
    {
        public event SessionEndingEventHandler SessionEnding
        {
            add { SystemEvents.SessionEnding += value; }
            remove { SystemEvents.SessionEnding -= value; }
        }
    }
}
