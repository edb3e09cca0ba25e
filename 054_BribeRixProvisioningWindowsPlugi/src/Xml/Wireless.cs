/*
 * Defines the XML shape of a wireless profile, mapping element names to connection settings. The
 * key-changed flag exists only at runtime and is never written. DeepClone copies each serialized
 * setting of this class, plus Path, Critical and Position from the base class, into a new object.
 */
using System.Xml.Serialization;
using BribeRix.Provisioning.Portable.Core.Interfaces;
using BribeRix.Provisioning.Portable.Core.Xml;

namespace BribeRix.Provisioning.Windows.Plugins.Wireless.Xml
{
    [XmlRoot("wireless")]
    public class Wireless : ActivePlugin, IDeepCloneable<Wireless>
    {
        [XmlElement("connect")]
        public bool ConnectToWireless { get; set; }

        [XmlElement("wirelessNetwork")]
        public string WirelessNetworkName { get; set; }

        [XmlElement("key")]
        public string WirelessNetworkKey { get; set; }

        /// <summary>
        /// Set by the view model's key setter. Because it is excluded from XML, a loaded profile
        /// reads false, which tells the serializer and scripter that the key is already encrypted.
        /// </summary>
        [XmlIgnore]
        public bool WirelessNetworkKeyChanged { get; set; }

        [XmlElement("reconnect")]
        public bool Reconnect { get; set; }

        [XmlElement("certificate")]
        public string Certificate { get; set; }

        [XmlElement("encryption")]
        public string Encryption { get; set; }

        [XmlElement("hidden")]
        public bool HiddenNetwork { get; set; }

        public Wireless DeepClone()
        {
            // WirelessNetworkKeyChanged is not copied, so a clone starts with false. The copied
            // strings are shared references, which is harmless since strings are immutable.
            var clonedWireless = new Wireless
            {
                ConnectToWireless = this.ConnectToWireless,
                WirelessNetworkName = this.WirelessNetworkName,
                WirelessNetworkKey = this.WirelessNetworkKey,
                Reconnect = this.Reconnect,
                Certificate = this.Certificate,
                Encryption = this.Encryption,
                HiddenNetwork = this.HiddenNetwork,
                Path = this.Path,
                Critical = this.Critical,
                Position = this.Position
            };
            return clonedWireless;
        }
    }
}
