/*
 * Binds one XML column element, reading its name and layout attributes as strings.
 */
using System.Xml.Serialization;

namespace ZaldeVio.Framework.Persistence.Logger
{
	[XmlRoot("column")]
	public class FileColumn
	{
		[XmlAttribute("name")]
		public string Name { get; set; }

		[XmlAttribute("layout")]
		public string Layout { get; set; }
	}
}
