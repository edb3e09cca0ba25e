/*
 * XML shape of the profile: a LegacyStaging root whose enableLegacyStaging element holds the
 * enable flag.
 */
using System.Xml.Serialization;
using BribeRix.Provisioning.Portable.Core.Xml;

namespace BribeRix.Provisioning.Windows.Plugins.LegacyStaging.Xml
{
    [XmlRoot("LegacyStaging")]
    public class LegacyStaging : ActivePlugin
    {
        [XmlElement("enableLegacyStaging")]
        public bool IsLegactyStagingEnabled { get; set; }

    }
}
