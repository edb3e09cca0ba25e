/*
 * Defines the XML shape of a language file: a language root holding a words list of word elements,
 * each with key and value attributes.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace JaltaNex.Reader
{
    public class LanguageWord
    {
        [XmlAttribute("key")]
        public string key { get; set; }

        [XmlAttribute("value")]
        public string value { get; set; }
    }

    [XmlType("language")]
    public class LanguageXMLContainer
    {
        [XmlArray("words")]
        [XmlArrayItem("word")]
        public List<LanguageWord> words = new List<LanguageWord>();
    }
}
