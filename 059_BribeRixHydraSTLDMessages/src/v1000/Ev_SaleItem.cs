/*
 * Builds a sale-item event from the Ev_SaleItem child, taking the product code as text and two
 * integer quantities that default to 0 when their elements are absent.
 */
using System.Xml.Linq;
using System.Xml.XPath;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class Ev_SaleItem : IEv_SaleItem, ISaleEvent
    {
        public Ev_SaleItem(int eventIndex, XElement eventXml)
        {
            productCode = (string)eventXml.XPathSelectElement("./Ev_SaleItem/ProductCode");
            quantity = eventXml.XPathSelectElement("./Ev_SaleItem/Quantity") != null ? (int)eventXml.XPathSelectElement("./Ev_SaleItem/Quantity") : 0;
            // UpdatedQuantity is read separately from Quantity, so an event may carry either, both
            // or neither.
            updatedQuantity = eventXml.XPathSelectElement("./Ev_SaleItem/UpdatedQuantity") != null ? (int)eventXml.XPathSelectElement("./Ev_SaleItem/UpdatedQuantity") : 0;
            index = eventIndex;
            time = (string)eventXml.Attribute("Time");
        }
        public string productCode { get; set; }
        public int quantity { get; set; }
        public int updatedQuantity { get; set; }
        public int index { get; set; }
        public string time { get; set; }

    }
}
