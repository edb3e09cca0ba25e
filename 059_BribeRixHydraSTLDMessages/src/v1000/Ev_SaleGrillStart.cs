/*
 * Reads the Ev_SaleGrillStart child of one event element into VMProductCode, ProductCode and
 * Quantity, together with the element's Time attribute and the caller's position.
 */
using System.Xml.Linq;
using System.Xml.XPath;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    /// <summary>
    /// This event is intended to be used to identify the starting of a grill
    /// cooking process by SmartKD.
    /// </summary>
    public class Ev_SaleGrillStart : IEv_SaleGrillStart, ISaleEvent
    {
        public Ev_SaleGrillStart(int eventIndex, XElement eventXml)
        {
            this.vmProductCode = (string)eventXml.XPathSelectElement("./Ev_SaleGrillStart/VMProductCode");
            this.productCode = (string)eventXml.XPathSelectElement("./Ev_SaleGrillStart/ProductCode");
            // Quantity becomes 0 and both codes become null when absent, so a missing
            // Ev_SaleGrillStart child leaves all three at these defaults instead of throwing.
            this.quantity = eventXml.XPathSelectElement("./Ev_SaleGrillStart/Quantity") != null ? (int)eventXml.XPathSelectElement("./Ev_SaleGrillStart/Quantity") : 0;

            this.index = eventIndex;
            this.time = (string)eventXml.Attribute("Time");
        }

        public string vmProductCode { get; set; }
        public string productCode { get; set; }
        public int quantity { get; set; }

        public int index { get; set; }
        public string time { get; set; }
    }
}
