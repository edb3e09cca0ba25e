/*
 * Read-only network settings: HTTP port, prefix and local base address, plus multicast port, group
 * and announce interval.
 */
using System;
using System.Net;

namespace ZaldeVio.Framework.Microkernel.Network
{
    public interface INetworkSettings
    {
        int HttpPort { get; }
        string HttpPrefix { get; }
        Uri LocalBaseAddress { get; }
        int MulticastPort { get; }
        IPAddress MulticastGroup { get; }
        TimeSpan MulticastAnnounceInterval { get; }
    }
}
