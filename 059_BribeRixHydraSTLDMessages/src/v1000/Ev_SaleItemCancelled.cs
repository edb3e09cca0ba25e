/*
 * Builds an item-cancellation event from the Ev_SaleItemCancelled child, with product code,
 * quantity and a forced-cancel flag.
 */
using System.Xml.Linq;
using System.Xml.XPath;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class Ev_SaleItemCancelled : IEv_SaleItemCancelled, ISaleEvent
    {
        public Ev_SaleItemCancelled(int eventIndex, XElement eventXml)
        {
            productCode = (string)eventXml.XPathSelectElement("./Ev_SaleItemCancelled/ProductCode");
            quantity = eventXml.XPathSelectElement("./Ev_SaleItemCancelled/Quantity") != null ? (int)eventXml.XPathSelectElement("./Ev_SaleItemCancelled/Quantity") : 0;
            // A missing ForcedCancel reads as false. When present, XML boolean text such as "true"
            // or "1" converts, while other text throws FormatException.
            forcedCancel = eventXml.XPathSelectElement("./Ev_SaleItemCancelled/ForcedCancel") != null ? (bool)eventXml.XPathSelectElement("./Ev_SaleItemCancelled/ForcedCancel") : false;
            index = eventIndex;
            time = (string)eventXml.Attribute("Time");
        }
        public string productCode { get; set; }
        public int quantity { get; set; }
        public bool forcedCancel { get; set; }
        public int index { get; set; }
        public string time { get; set; }

    }
}
