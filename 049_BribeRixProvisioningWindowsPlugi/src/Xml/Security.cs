/*
 * Defines the XML shape of a security profile: root element "security" with one boolean element
 * per setting, serialized with XmlSerializer alongside whatever ActivePlugin contributes, such as
 * Path.
 */
using System.Xml.Serialization;
using BribeRix.Provisioning.Portable.Core.Xml;

namespace BribeRix.Provisioning.Windows.Plugins.Security.Xml
{
    [XmlRoot("security")]
    public class Security : ActivePlugin
    {
        [XmlElement("firewallEnabled")]
        public bool IsFirewallEnabled { get; set; }

        [XmlElement("remoteDesktopEnabled")]
        public bool IsRemoteDesktopEnabled { get; set; }

        [XmlElement("remoteManagementEnabled")]
        public bool IsRemoteManagementEnabled { get; set; }

        /// <summary>
        /// The element name differs from the property name, so renaming the property leaves saved
        /// files readable.
        /// </summary>
        [XmlElement("allowRemoteManagementOutsideSubnet")]
        public bool EnableRemoteManagementFromNonLocalSubnet { get; set; }
        
        [XmlElement("enableLUA")]
        public bool EnableLua { get; set; }
    }
}
