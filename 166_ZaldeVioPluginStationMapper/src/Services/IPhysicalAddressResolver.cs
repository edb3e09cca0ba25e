/*
 * Resolves an IP address to its hardware (MAC) address.
 */
using System.Net;
using System.Net.NetworkInformation;

namespace ZaldeVio.Plugin.StationMapper.Services
{
    public interface IPhysicalAddressResolver
    {
        PhysicalAddress GetPhysicalAddress(IPAddress ipAddress);
    }
}
