using System;
using System.Net;
using System.Net.Sockets;

namespace ZaldeVio.Plugin.StationMapper.Extensions
{
    public static class IPAddressExtensions
    {
        public static bool IsNullOrNone(this IPAddress ipAddress)
        {
            return ipAddress == null || ipAddress.Equals(IPAddress.None) || ipAddress.Equals(IPAddress.IPv6None);
        }

        public static bool IsLoopback(this IPAddress ipAddress)
        {
            return IPAddress.IsLoopback(ipAddress);
        }

        public static bool IsIPv4(this IPAddress ipAddress)
        {
            return ipAddress.AddressFamily == AddressFamily.InterNetwork;
        }

        /// <summary>
        /// The four address bytes read as one integer in memory order, i.e. network byte order.
        /// </summary>
        public static int ToInteger(this IPAddress ipAddress)
        {
            return BitConverter.ToInt32(ipAddress.GetAddressBytes(), 0);
        }
    }
}
