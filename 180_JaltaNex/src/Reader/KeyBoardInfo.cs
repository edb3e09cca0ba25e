/*
 * Describes one keyboard element. getApplication passes each one, together with RootPath, to
 * KeyBoardManager.createSafe.
 */
using System.Xml.Serialization;

namespace JaltaNex.Reader
{
    [XmlType("keyboard")]
    public class KeyBoardInfo
    {
        [XmlAttribute("id")]
        public string ID { get; set; }
        [XmlAttribute("assembly")]
        public string AssemblyName { get; set; }
        [XmlAttribute("type")]
        public string TypeName { get; set; }
    }
}
