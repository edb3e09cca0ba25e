/*
 * Lockdown profile type, serialized under root element embeddedLockdown, adding nothing to
 * ActivePlugin.
 */
using System.Xml.Serialization;
using BribeRix.Provisioning.Portable.Core.Xml;

namespace BribeRix.Provisioning.Windows.Plugins.EmbeddedLockdown.Xml
{
    [XmlRoot("embeddedLockdown")]
    public class EmbeddedLockdown : ActivePlugin
    {
    }
}
