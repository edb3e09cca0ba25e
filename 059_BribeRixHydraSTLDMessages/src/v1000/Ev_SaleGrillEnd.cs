using System.Xml.Linq;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    /// <summary>
    /// This event is intended to be used to identify the expired cooking
    /// time for a grill product.
    /// </summary>
    public class Ev_SaleGrillEnd : IEv_SaleGrillEnd, ISaleEvent
    {
        /// <summary>
        /// Unlike most events here, Type is read from an attribute on the Ev_SaleGrillEnd element,
        /// not from a child element.
        /// </summary>
        public Ev_SaleGrillEnd(int eventIndex, XElement eventXml)
        {
            // Type is null both when the Ev_SaleGrillEnd element is missing and when it has no
            // Type attribute.
            this.type = (eventXml.Element("Ev_SaleGrillEnd") != null ? (string)eventXml.Element("Ev_SaleGrillEnd").Attribute("Type") : null);

            this.index = eventIndex;
            this.time = (string)eventXml.Attribute("Time");
        }

        public string type { get; set; }

        public int index { get; set; }
        public string time { get; set; }
    }
}
