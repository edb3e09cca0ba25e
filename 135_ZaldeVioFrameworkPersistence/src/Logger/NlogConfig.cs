/*
 * Root of an nlog XML document in the given schema namespace. Every targets item is read as
 * AsyncWrapperTarget, alongside the rules and the autoReload flag.
 */
using System.Xml.Serialization;

namespace ZaldeVio.Framework.Persistence.Logger
{
	[XmlRoot("nlog", Namespace = "http://www.nlog-project.org/schemas/NLog.netfx35.xsd")]
	public class NlogConfig
	{
		[XmlArray("targets")]
		[XmlArrayItem("target", typeof(AsyncWrapperTarget))]
		public Target[] Targets { get; set; }

		[XmlElement("rules")]
		public Rules Rules { get; set; }

		[XmlAttribute("autoReload")]
		public bool AutoReload { get; set; }
	}
}
