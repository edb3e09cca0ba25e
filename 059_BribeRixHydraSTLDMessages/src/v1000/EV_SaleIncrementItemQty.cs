/*
 * Maps one sale event element to a flat object: three values come from its EV_SaleIncrementItemQty
 * child by XPath, the Time attribute from the element itself, and the position from the caller.
 */
using System.Xml.Linq;
using System.Xml.XPath;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class EV_SaleIncrementItemQty : IEV_SaleIncrementItemQty, ISaleEvent
    {
        public EV_SaleIncrementItemQty(int eventIndex, XElement eventXml)
        {
            // SaleIndex and Quantity are cast to int with no presence check, so a missing element
            // throws ArgumentNullException and non-numeric text throws FormatException; a missing
            // ProductCode gives null.
            this.saleIndex = (int)eventXml.XPathSelectElement("./EV_SaleIncrementItemQty/SaleIndex");
            this.quantity = (int)eventXml.XPathSelectElement("./EV_SaleIncrementItemQty/Quantity");
            this.productCode = (string)eventXml.XPathSelectElement("./EV_SaleIncrementItemQty/ProductCode");
            this.index = eventIndex;
            this.time = (string)eventXml.Attribute("Time");
        }

        public int saleIndex { get; set; }
        public int quantity { get; set; }
        public string productCode { get; set; }

        public int index { get; set; }
        public string time { get; set; }
    }
}
