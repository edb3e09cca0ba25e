/*
 * XML item filter that selects an order item by index, with a quantity and three flags.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace ZaldeVio.Contracts.TalvoNo.Legacy
{
	public class ItemFilterLegacy
	{
		[XmlAttribute("index")]
		public int Index { get; set; }

		[XmlAttribute("qty")]
		public int Quantity { get; set; }

		[XmlAttribute("remove")]
		[DefaultValue(false)]
		public bool Remove { get; set; }

		[XmlAttribute("excludeFromProductionRouting")]
		[DefaultValue(false)]
		public bool ExcludeFromProductionRouting { get; set; }

		[XmlAttribute("excludeFromExpoRouting")]
		[DefaultValue(false)]
		public bool ExcludeFromExpoRouting { get; set; }

		public ItemFilterLegacy()
		{
			// A missing qty attribute reads as -1, not 0; with no DefaultValue, qty is always
			// written, while the false flags are omitted.
			Quantity = -1;
		}
	}
}
