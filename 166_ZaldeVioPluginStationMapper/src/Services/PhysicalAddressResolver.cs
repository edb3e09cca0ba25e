/*
 * Looks up the hardware address for an IP address. Loopback addresses return the address of this
 * machine's first network interface that is up, and the result is cached. Other IPv4 addresses are
 * resolved with an ARP request through the injected IArpSender. Null, None and non-IPv4 input is
 * rejected with ArgumentException, and a nonzero ARP result is raised as Win32Exception.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using ZaldeVio.Plugin.StationMapper.Extensions;
using ZaldeVio.Plugin.StationMapper.Network;

namespace ZaldeVio.Plugin.StationMapper.Services
{
    [Export(typeof(IPhysicalAddressResolver))]
    public class PhysicalAddressResolver : IPhysicalAddressResolver
    {
        /// <summary>
        /// Six bytes is the size of an Ethernet hardware address. This value sets both the buffer
        /// size and the length passed to SendArp.
        /// </summary>
        private const int PhysicalAddressLength = 6;
        private static readonly int AnyIpAddressAsInteger = IPAddress.Any.ToInteger();
        private readonly Lazy<PhysicalAddress> _lazyLocalMachinePhysicalAddress;

        public PhysicalAddressResolver()
        {
            // The network interfaces are read once, on the first loopback lookup. Later changes to
            // the interfaces are not picked up.
            _lazyLocalMachinePhysicalAddress = new Lazy<PhysicalAddress>(GetLocalMachinePhysicalAddress);
        }

        [Import]
        public IArpSender ArpSender { get; set; }

        private PhysicalAddress LocalMachinePhysicalAddress { get { return _lazyLocalMachinePhysicalAddress.Value; } }

        public PhysicalAddress GetPhysicalAddress(IPAddress ipAddress)
        {
            if (ipAddress.IsNullOrNone())
            {
                throw new ArgumentException("IP Address cannot be null or None");
            }
            // Loopback is checked before the IPv4 test, so IPv6 loopback also returns the local
            // address instead of throwing.
            if (ipAddress.IsLoopback())
            {
                return LocalMachinePhysicalAddress;
            }
            if (!ipAddress.IsIPv4())
            {
                throw new ArgumentException("Only IPv4 addresses are supported.");
            }
            int physicalAddressLength = PhysicalAddressLength;
            byte[] physicalAddress = new byte[physicalAddressLength];
            int ipAddressAsInteger = ipAddress.ToInteger();
            int errorCode = ArpSender.SendArp(ipAddressAsInteger, AnyIpAddressAsInteger, physicalAddress, ref physicalAddressLength);
            if (errorCode != 0)
            {
                throw new Win32Exception(errorCode);
            }
            return new PhysicalAddress(physicalAddress);
        }

        static PhysicalAddress GetLocalMachinePhysicalAddress()
        {
            // Returns null when no interface is up. The loopback branch then returns null.
            return 
                NetworkInterface
                    .GetAllNetworkInterfaces()
                    .Where(it => it.OperationalStatus == OperationalStatus.Up)
                    .Select(it => it.GetPhysicalAddress())
                    .FirstOrDefault();
        }
    }
}
