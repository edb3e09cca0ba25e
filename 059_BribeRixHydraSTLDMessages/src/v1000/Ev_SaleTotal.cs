/*
 * Records a sale-total event with only the caller's sequence index and the raw Time attribute
 * text.
 */
using System.Xml.Linq;
using System.Xml.XPath;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class Ev_SaleTotal : IEv_SaleTotal, ISaleEvent
    {
        public Ev_SaleTotal(int eventIndex, XElement eventXml)
        {
            index = eventIndex;
            time = (string)eventXml.Attribute("Time");
        }
        public int index { get; set; }
        public string time { get; set; }
    }
}
