/*
 * XML order item with index, nesting level, product code and quantity; isDeliverEarly is left out
 * of the output when false because of its DefaultValue.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace ZaldeVio.Contracts.TalvoNo.Legacy
{
  public class ItemLegacy
  {
	[XmlAttribute("index")]
	public int Index { get; set; }

	[XmlAttribute("level")]
	public int Level { get; set; }
	
	[XmlAttribute("code")]
	public int Code { get; set; }

	[XmlAttribute("qty")]
	public int Quantity { get; set; }

	[XmlAttribute("isDeliverEarly")]
	[DefaultValue(false)]
	public bool IsDeliverEarly { get; set; }
  }
}
