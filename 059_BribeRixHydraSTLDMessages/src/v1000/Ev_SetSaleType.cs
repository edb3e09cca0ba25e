/*
 * Builds a sale-type event from the Ev_SetSaleType child, holding the Type text, or null, and a
 * ForceExhibition flag that is false when the element is absent.
 */
using System.Xml.Linq;
using System.Xml.XPath;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class Ev_SetSaleType : IEv_SetSaleType, ISaleEvent
    {
        public Ev_SetSaleType(int eventIndex, XElement eventXml)
        {
            type = (string)eventXml.XPathSelectElement("./Ev_SetSaleType/Type");
            forceExhibition = eventXml.XPathSelectElement("./Ev_SetSaleType/ForceExhibition") != null ? (bool)eventXml.XPathSelectElement("./Ev_SetSaleType/ForceExhibition") : false;
            index = eventIndex;
            time = (string)eventXml.Attribute("Time");
        }
        public string type { get; set; }
        public bool forceExhibition { get; set; }
        public int index { get; set; }
        public string time { get; set; }

    }
}
