/*
 * Exposes only the session-ending event, so a fake can stand in.
 */
using Microsoft.Win32;

namespace ZaldeVio.DbServer
{
    public interface ISystemEvents
    {
        event SessionEndingEventHandler SessionEnding;
    }
}
