/*
 * Reports whether any Ethernet adapter that is up has IPv4 DHCP enabled, storing the answer in a
 * public static field as well as returning it.
 */
using System.Linq;
using System.Net.NetworkInformation;


namespace BribeRix.Provisioning.Windows.Shared.Util
{
    public static class DHCPCheck
    {
        /// <summary>
        /// Holds the latest result and reads false until CheckDHCPStatus has run.
        /// </summary>
        public static bool _isDHCP;

        public static bool CheckDHCPStatus()
        {
            var connection = NetworkInterface.GetAllNetworkInterfaces().Where(a => a.NetworkInterfaceType == NetworkInterfaceType.Ethernet &&
                                                                            a.OperationalStatus == OperationalStatus.Up &&
                                                                            a.GetIPProperties().GetIPv4Properties().IsDhcpEnabled);

            if (connection.Any())
            {
                _isDHCP = true;
            }
            else
            {
                _isDHCP = false;
            }
            return _isDHCP;
        }
    }
}
