using System.Xml.Serialization;

namespace BribeRix.Provisioning.Portable.Core.Xml
{
    /// <summary>
    /// Base of every plugin's profile section: the plugin DLL that owns it, its place in the run
    /// order and whether a failure stops provisioning.
    /// </summary>
    public class ActivePlugin
    {
        [XmlAttribute("path")]
        public string Path { get; set; }

        [XmlAttribute("position")]
        public int Position { get; set; }

        [XmlAttribute("critical")]
        public bool Critical { get; set; }
    }
}
