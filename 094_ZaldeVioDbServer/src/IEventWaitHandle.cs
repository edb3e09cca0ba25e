/*
 * Supplies DatabaseServer's named events through a replaceable seam.
 */
using System.Threading;

namespace ZaldeVio.DbServer
{
    public interface IEventWaitHandle
    {
        EventWaitHandle OpenExisting(string name);
    }
}
