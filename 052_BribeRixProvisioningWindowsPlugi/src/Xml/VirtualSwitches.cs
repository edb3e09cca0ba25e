using System.Collections.Generic;
using System.Xml.Serialization;
using BribeRix.Provisioning.Portable.Core.Xml;

namespace BribeRix.Provisioning.Windows.Plugins.VirtualSwitches.Xml
{
    /// <summary>The virtual switches section of a profile: the Hyper-V switches to create.</summary>
    [XmlRoot("virtualSwitches")]
    public class VirtualSwitches : ActivePlugin
    {
        public VirtualSwitches()
        {
            Switches = new List<VirtualSwitch>();
        }

        [XmlElement("virtualSwitch")]
        public List<VirtualSwitch> Switches { get; set; }
    }

    /// <summary>A Hyper-V switch, external when bound to a physical network adapter, else internal.</summary>
    public class VirtualSwitch
    {
        [XmlAttribute("name")]
        public string Name { get; set; }

        [XmlAttribute("externalEthernetPort")]
        public string ExternalEthernetPort { get; set; }

        [XmlAttribute("allowHostAccess")]
        public bool AllowHostAccess { get; set; }
    }
}
