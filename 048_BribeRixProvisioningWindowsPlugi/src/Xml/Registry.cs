/*
 * Reads two string values from registry32 and registry64 child elements, and a missing element
 * leaves its value null.
 */
using System.Xml.Serialization;

namespace BribeRix.Provisioning.Windows.Plugins.OperatingSystem.Xml
{
    public class Registry
    {
        [XmlElement("registry32")]
        public string Registry32 { get; set; }

        [XmlElement("registry64")]
        public string Registry64 { get; set; }
    }
}
