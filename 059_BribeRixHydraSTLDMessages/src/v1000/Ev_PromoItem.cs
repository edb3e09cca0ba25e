/*
 * Reads a promotion item event from the Ev_PromoItem child of the event element: the product code
 * and type as text, the quantity as int and the amount as double.
 */
using System.Xml.Linq;
using System.Xml.XPath;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class Ev_PromoItem : IEv_PromoItem, ISaleEvent
    {
        public Ev_PromoItem(int eventIndex, XElement eventXml)
        {
            this.productCode = (string)eventXml.XPathSelectElement("./Ev_PromoItem/ProductCode");
            // An absent Quantity or Amount becomes 0, so a zero here cannot tell a missing value
            // from an explicit one; Type stays null when absent.
            this.quantity = eventXml.XPathSelectElement("./Ev_PromoItem/Quantity") != null ? (int)eventXml.XPathSelectElement("./Ev_PromoItem/Quantity") : 0;
            this.amount = eventXml.XPathSelectElement("./Ev_PromoItem/Amount") != null ? (double)eventXml.XPathSelectElement("./Ev_PromoItem/Amount") : 0;
            this.type = (string)eventXml.XPathSelectElement("./Ev_PromoItem/Type");

            this.index = eventIndex;
            this.time = (string)eventXml.Attribute("Time");
        }

        public string productCode { get; set; }
        public int quantity { get; set; }
        public double amount { get; set; }
        public string type { get; set; }

        public int index { get; set; }
        public string time { get; set; }
    }
}
