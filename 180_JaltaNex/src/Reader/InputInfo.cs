/*
 * Describes one input element of an action: the assembly and type to load, its title, validator,
 * numeric id and keyboard id. The keyboard id is a string, as the id of a keyboard element is.
 */
using System.Xml.Serialization;

namespace JaltaNex.Reader
{
    public class InputInfo
    {
        [XmlAttribute("assembly")]
        public string assemblyName { get; set; }
        [XmlAttribute("type")]
        public string typeName { get; set; }
        [XmlAttribute("title")]
        public string title { get; set; }
        [XmlAttribute("validator")]
        public string validator { get; set; }
        [XmlAttribute("id")]
        public int ID { get; set; }
        [XmlAttribute("keyboardid")]
        public string keyboardID { get; set; }
    }
}
