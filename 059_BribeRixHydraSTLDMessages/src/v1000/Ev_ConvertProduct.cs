/*
 * Captures a product conversion event, holding the original and new product codes, a quantity and
 * a forced flag, all read from the Ev_ConvertProduct child.
 */
using System.Xml.Linq;
using System.Xml.XPath;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class Ev_ConvertProduct: IEv_ConvertProduct, ISaleEvent
    {
        public Ev_ConvertProduct(int eventIndex, XElement eventXml)
        {
            this.newProductCode = (string)eventXml.XPathSelectElement("./Ev_ConvertProduct/NewProductCode");
            this.originalProductCode = (string)eventXml.XPathSelectElement("./Ev_ConvertProduct/OriginalProductCode");
            // Quantity and Forced default to 0 and false when absent, and the codes default to
            // null; text that is present but cannot be parsed, such as "two", still throws
            // FormatException.
            this.quantity = eventXml.XPathSelectElement("./Ev_ConvertProduct/Quantity") != null ? (int)eventXml.XPathSelectElement("./Ev_ConvertProduct/Quantity") : 0;
            this.forced = eventXml.XPathSelectElement("./Ev_ConvertProduct/Forced") != null ? (bool)eventXml.XPathSelectElement("./Ev_ConvertProduct/Forced") : false;

            this.index = eventIndex;
            this.time = (string)eventXml.Attribute("Time");
        }

        public string newProductCode { get; set; }
        public string originalProductCode { get; set; }
        public int quantity { get; set; }
        public bool forced { get; set; }

        public int index { get; set; }
        public string time { get; set; }
    }
}
