/*
 * One name/value pair, written as two XML attributes on a Parameter element.
 */
using System.Xml.Serialization;

namespace ZaldeVio.Contracts.TalvoNo.Legacy
{
  public class ParameterLegacy
  {
	[XmlAttribute("name")]
	public string Name { get; set; }

	[XmlAttribute("value")]
	public string Value { get; set; }
  }
}
