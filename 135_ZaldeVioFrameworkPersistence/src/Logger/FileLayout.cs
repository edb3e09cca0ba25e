/*
 * Binds an XML layout element: an xsi type attribute plus column children repeated without a
 * wrapper element.
 */
using System.Xml.Serialization;

namespace ZaldeVio.Framework.Persistence.Logger
{
	[XmlRoot("layout")]
	public class FileLayout
	{
		[XmlAttribute("type", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
		public string Type { get; set; }

		[XmlElement("column")]
		public FileColumn[] FileColumns { get; set; }
	}
}
