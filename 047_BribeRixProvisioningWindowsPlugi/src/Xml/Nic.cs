/*
 * Maps one network adapter's settings to and from a `<nic>` XML element for XmlSerializer. Number
 * and Enabled are attributes and the address, DNS, DHCP and name settings are child elements. Two
 * runtime-only flags are never serialized, and DeepClone copies every property, flags included.
 */
using System.Xml.Serialization;

namespace BribeRix.Provisioning.Windows.Plugins.Networking.Xml
{
    [XmlRoot("nic")]
    public class Nic : Portable.Core.Interfaces.IDeepCloneable<Nic>
    {
        /// <summary>
        /// NicName starts as an empty string, while the other string settings start as null.
        /// </summary>
        public Nic()
        {
            NicName = string.Empty;
            HasIpChanged = false;
        }

        /// <summary>
        /// Every property is a string, int or bool, so copying each value yields an independent
        /// copy. Unlike an XML round trip, this keeps both ignored flags.
        /// </summary>
        public Nic DeepClone()
        {
            return new Nic()
            {
                Number = this.Number,
                Enabled = this.Enabled,
                NetworkSubnet = this.NetworkSubnet,
                IpAddress = this.IpAddress,
                DefaultGateway = this.DefaultGateway,
                DnsPrimary = this.DnsPrimary,
                DnsSecondary = this.DnsSecondary,
                DnsTertiary = this.DnsTertiary,
                DnsSuffix = this.DnsSuffix,
                UseDhcp = this.UseDhcp,
                NicName = this.NicName,
                NicNameOverride = this.NicNameOverride,
                HasIpChanged = this.HasIpChanged
            };
        }

        [XmlAttribute("number")]
        public int Number { get; set; }

        [XmlAttribute("enabled")]
        public bool Enabled { get; set; }

        [XmlElement("networkSubnet")]
        public string NetworkSubnet { get; set; }

        [XmlElement("ipAddress")]
        public string IpAddress { get; set; }

        [XmlElement("defaultGateway")]
        public string DefaultGateway { get; set; }

        [XmlElement("dnsPrimary")]
        public string DnsPrimary { get; set; }

        [XmlElement("dnsSecondary")]
        public string DnsSecondary { get; set; }

        [XmlElement("dnsTertiary")]
        public string DnsTertiary { get; set; }

        [XmlElement("dnsSuffix")]
        public string DnsSuffix { get; set; }

        /// <summary>
        /// The element is named dhcp, not useDhcp, and holds an XML boolean.
        /// </summary>
        [XmlElement("dhcp")]
        public bool UseDhcp { get; set; }

        [XmlElement("nicName")]
        public string NicName { get; set; }

        /// <summary>
        /// Ignored by XmlSerializer, so a freshly deserialized Nic always has this false.
        /// </summary>
        [XmlIgnore]
        public bool NicNameOverride { get; set; }

        [XmlIgnore]
        public bool HasIpChanged { get; set; }
    }
}
