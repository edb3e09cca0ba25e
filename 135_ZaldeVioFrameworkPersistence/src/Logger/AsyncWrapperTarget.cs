/*
 * Maps an XML target element: a name attribute plus one nested split-group target element.
 */
using System.Xml.Serialization;

namespace ZaldeVio.Framework.Persistence.Logger
{
	[XmlRoot("target")]
	public class AsyncWrapperTarget : Target
	{
		[XmlAttribute("name")]
		public string Name { get; set; }

		[XmlElement("target")]
		public SplitGroupTarget SplitGroupTarget { get; set; }
	}
}
