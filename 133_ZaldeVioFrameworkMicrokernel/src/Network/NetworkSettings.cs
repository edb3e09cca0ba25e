using System;
using System.ComponentModel.Composition;
using System.Net;
using ZaldeVio.Framework.InternalServices;

namespace ZaldeVio.Framework.Microkernel.Network
{
    /// <summary>
    /// The network settings of this instance, from the system properties HttpPort, HttpPrefix,
    /// MulticastPort, MulticastGroup and MulticastAnnounceInterval. The local base address is
    /// http://{host name}:{HttpPort}/{HttpPrefix}/.
    /// </summary>
    [Export(typeof(INetworkSettings))]
    public class NetworkSettings : INetworkSettings
    {
        [Import]
        public ISystemProperties SystemProperties { get; set; }

        public int HttpPort => SystemProperties.Get(DefaultSystemProperties.HttpPort, 8123);

        public string HttpPrefix => SystemProperties.Get(DefaultSystemProperties.HttpPrefix, "zaldevio").Trim('/');

        public Uri LocalBaseAddress => new UriBuilder(Uri.UriSchemeHttp, Dns.GetHostName(), HttpPort, HttpPrefix + "/").Uri;

        public int MulticastPort => SystemProperties.Get(DefaultSystemProperties.MulticastPort, 13579);

        public IPAddress MulticastGroup => IPAddress.Parse(SystemProperties.Get(DefaultSystemProperties.MulticastGroup));

        public TimeSpan MulticastAnnounceInterval => SystemProperties.Get(DefaultSystemProperties.MulticastAnnounceInterval, TimeSpan.FromSeconds(10));
    }
}
