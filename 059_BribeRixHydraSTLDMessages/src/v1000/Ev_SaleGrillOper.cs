using System.Xml.Linq;
using System.Xml.XPath;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    /// <summary>
    /// This event is intended to be used to identify the operations
    /// to be performed in a grill component (grill, dispenser, etc)
    /// required to prepare a product.
    /// </summary>
    public class Ev_SaleGrillOper : IEv_SaleGrillOper, ISaleEvent
    {
        /// <summary>
        /// Reads a grill component operation from the child Ev_SaleGrillOper element; an absent
        /// Quantity becomes zero, absent strings stay null.
        /// </summary>
        public Ev_SaleGrillOper(int eventIndex, XElement eventXml)
        {
            this.componentCode = (string)eventXml.XPathSelectElement("./Ev_SaleGrillOper/ComponentCode");
            this.operation = (string)eventXml.XPathSelectElement("./Ev_SaleGrillOper/Operation");
            // A present but non-integer Quantity throws FormatException; the zero default applies
            // only when the element is missing.
            this.quantity = eventXml.XPathSelectElement("./Ev_SaleGrillOper/Quantity") != null ? (int)eventXml.XPathSelectElement("./Ev_SaleGrillOper/Quantity") : 0;

            this.index = eventIndex;
            this.time = (string)eventXml.Attribute("Time");
        }

        public string componentCode { get; set; }
        public string operation { get; set; }
        public int quantity { get; set; }

        public int index { get; set; }
        public string time { get; set; }
    }
}
