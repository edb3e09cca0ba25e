/*
 * Builds a sale-start event from the Ev_SaleStart child. The disabled-choices text is kept as one
 * unparsed string, or null, and the two flags default to false when missing.
 */
using System.Xml.Linq;
using System.Xml.XPath;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class Ev_SaleStart : IEv_SaleStart, ISaleEvent
    {
        public Ev_SaleStart(int eventIndex, XElement eventXml)
        {
            disabledChoices = (string)eventXml.XPathSelectElement("./Ev_SaleStart/DisabledChoices");
            // Each flag is checked before casting because casting a missing element to bool
            // throws.
            tenderPersisted = eventXml.XPathSelectElement("./Ev_SaleStart/TenderPersisted") != null ? (bool)eventXml.XPathSelectElement("./Ev_SaleStart/TenderPersisted") : false;
            multiOrder = eventXml.XPathSelectElement("./Ev_SaleStart/MultiOrder") != null ? (bool)eventXml.XPathSelectElement("./Ev_SaleStart/MultiOrder") : false;
            index = eventIndex;
            time = (string)eventXml.Attribute("Time");
        }
        public string disabledChoices { get; set; }
        public bool tenderPersisted { get; set; }
        public bool multiOrder { get; set; }
        public int index { get; set; }
        public string time { get; set; }

    }
}
