/*
 * Holds a bootstrap plugin's settings, read from and written to XML by XmlSerializer under a
 * "bootstrap" root element. The settings are temporary device network addresses, a DHCP flag,
 * store controller credentials and an auto-profile flag. DeepClone produces an independent copy,
 * including the inherited plugin fields.
 */
using BribeRix.Provisioning.Portable.Core.Interfaces;
using BribeRix.Provisioning.Portable.Core.Xml;
using System.IO;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BribeRix.Provisioning.Windows.Plugins.Bootstrap.Xml
{
    [XmlRoot("bootstrap")]
    public class Bootstrap : ActivePlugin, IDeepCloneable<Bootstrap>
    {
        [XmlElement("temporaryDeviceIP")]
        public string DeviceIp { get => _deviceIp; set => _deviceIp = value; }

        [XmlElement("temporaryDeviceSubnet")]
        public string DeviceSubnet { get => _deviceSubnet; set => _deviceSubnet = value; }

        [XmlElement("temporaryDeviceGateway")]
        public string DeviceGateway { get => _deviceGateway; set => _deviceGateway = value; }

        /// <summary>
        /// XmlIgnore keeps this flag out of the XML, so after deserialization it is always false,
        /// the field default.
        /// </summary>
        [XmlIgnore]
        public bool UseStoreControllerCredentials { get => _useStoreControllerCredentials; set => _useStoreControllerCredentials = value; }

        [XmlElement("useDhcp")]
        public bool UseDHCP { get => _useDHCP; set => _useDHCP = value; }

        [XmlElement("storeController")]
        public Credentials Credentials { get => _storeControllerCredentials; set => _storeControllerCredentials = value; }

        [XmlElement("isAutoProfile")]
        public bool IsAutoProfile { get => _isAutoProfile; set => _isAutoProfile = value; }


        private string _deviceIp;
        private string _deviceSubnet;
        private string _deviceGateway;
        private bool _useStoreControllerCredentials;
        private bool _useDHCP;
        private Credentials _storeControllerCredentials;
        private bool _isAutoProfile;

        /// <summary>
        /// XmlSerializer runs this constructor, so Credentials is non-null even when the XML has no
        /// storeController element.
        /// </summary>
        public Bootstrap()
        {
            Credentials = new Credentials();
        }

        public Bootstrap DeepClone()
        {
            // Strings are immutable and can be shared. Credentials is cloned through its own
            // DeepClone, so the copy never shares it, and a null value stays null.
            return new Bootstrap
            {
                Path = this.Path,
                Position = this.Position,
                Critical = this.Critical,
                DeviceIp = DeviceIp,
                DeviceSubnet = DeviceSubnet,
                DeviceGateway = DeviceGateway,
                Credentials = Credentials?.DeepClone(),
                UseStoreControllerCredentials = UseStoreControllerCredentials,
                UseDHCP = UseDHCP,
                IsAutoProfile = IsAutoProfile
            };
        }
    }
}
