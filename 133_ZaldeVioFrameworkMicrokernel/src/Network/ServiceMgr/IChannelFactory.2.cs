/*
 * Creates a channel of any requested type T for the given URI.
 */
using System;

namespace ZaldeVio.Framework.Microkernel.Network.ServiceMgr
{
    public interface IChannelFactory
    {
        T CreateChannel<T>(Uri uri);
    }
}
