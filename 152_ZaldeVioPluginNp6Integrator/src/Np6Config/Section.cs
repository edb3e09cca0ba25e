/*
 * Binds a Section element for XmlSerializer: the imports attribute lands in Import, name in Name,
 * and a wrapper holds Parameter items.
 */
using System.Xml.Serialization;

namespace ZaldeVio.Plugin.Np6Integrator.Np6Config
{
	[XmlRoot("Section")]
	public class Section
	{
		[XmlAttribute("imports")]
		public string Import { get; set; }

		[XmlAttribute("name")]
		public string Name { get; set; }

		[XmlArrayItem]
		public Parameter[] Parameters { get; set; }
	}
}
