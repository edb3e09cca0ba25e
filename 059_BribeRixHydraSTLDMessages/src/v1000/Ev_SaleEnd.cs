/*
 * Builds a sale-end event holding the Type text from the Ev_SaleEnd child, or null when absent,
 * with the index and Time attribute.
 */
using System.Xml.Linq;
using System.Xml.XPath;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class Ev_SaleEnd : IEv_SaleEnd, ISaleEvent
    {
        public Ev_SaleEnd(int eventIndex, XElement eventXml)
        {
            type = (string)eventXml.XPathSelectElement("./Ev_SaleEnd/Type");
            index = eventIndex;
            time = (string)eventXml.Attribute("Time");
        }
        public string type { get; set; }
        public int index { get; set; }
        public string time { get; set; }

    }
}
