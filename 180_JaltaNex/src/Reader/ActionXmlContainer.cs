/*
 * Defines the XML shape of one action element: its id, where its assembly is found, the type name,
 * title, background flag and its inputs. ApplicationXmlContainer passes each one to
 * ActionFactory.createFromAssembly.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace JaltaNex.Reader
{
    [XmlType("action")]
    public class ActionXmlContainer
    {
        [XmlAttribute("id")]
        public int ID { get; set; }
        [XmlAttribute("assemblypath")]
        public string AssemblyPath { get; set; }
        [XmlAttribute("assembly")]
        public string AssemblyName { get; set; }
        [XmlAttribute("type")]
        public string TypeName { get; set; }
        [XmlAttribute("title")]
        public string Title { get; set; }
        /// <summary>
        /// The XML serializer accepts only true, false, 1 or 0 here.
        /// </summary>
        [XmlAttribute("runinbackground")]
        public bool runInBackground { get; set; }
        [XmlArray("inputs")]
        [XmlArrayItem("input")]
        public List<InputInfo> inputs = new List<InputInfo>();
    }
}
