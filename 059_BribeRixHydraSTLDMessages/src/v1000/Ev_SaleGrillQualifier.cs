using System.Xml.Linq;
using System.Xml.XPath;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    /// <summary>
    /// This event is intended to be used to identify the additional
    /// information needed to be sent by SmartKD to a grill component
    /// (grill, dispenser, counter, etc), mainly for counter control.
    /// </summary>
    public class Ev_SaleGrillQualifier : IEv_SaleGrillQualifier, ISaleEvent
    {
        /// <summary>
        /// Reads a grill qualifier from the child Ev_SaleGrillQualifier element; an absent
        /// Qualifier becomes zero and an absent ComponentCode stays null.
        /// </summary>
        public Ev_SaleGrillQualifier(int eventIndex, XElement eventXml)
        {
            this.componentCode = (string)eventXml.XPathSelectElement("./Ev_SaleGrillQualifier/ComponentCode");
            // A Qualifier that is present but not an integer throws FormatException rather than
            // falling back to zero.
            this.qualifier = eventXml.XPathSelectElement("./Ev_SaleGrillQualifier/Qualifier") != null ? (int)eventXml.XPathSelectElement("./Ev_SaleGrillQualifier/Qualifier") : 0;

            this.index = eventIndex;
            this.time = (string)eventXml.Attribute("Time");
        }

        public string componentCode { get; set; }
        public int qualifier { get; set; }

        public int index { get; set; }
        public string time { get; set; }
    }
}
