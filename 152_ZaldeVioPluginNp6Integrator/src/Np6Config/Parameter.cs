/*
 * Binds the name and value attributes of a Parameter element for XmlSerializer.
 */
using System.Xml.Serialization;

namespace ZaldeVio.Plugin.Np6Integrator.Np6Config
{
	[XmlRoot("Parameter")]
	public class Parameter
	{
		[XmlAttribute("name")]
		public string Name { get; set; }

		[XmlAttribute("value")]
		public string Value { get; set; }
	}
}
