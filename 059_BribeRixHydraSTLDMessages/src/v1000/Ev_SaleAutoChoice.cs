/*
 * Records an automatic-choice sale event with only its sequence index and the raw Time attribute
 * string. It reads no child values from the element.
 */
using System.Xml.Linq;
using System.Xml.XPath;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class Ev_SaleAutoChoice : IEv_SaleAutoChoice, ISaleEvent
    {
        public Ev_SaleAutoChoice(int eventIndex, XElement eventXml)
        {
            index = eventIndex;
            time = (string)eventXml.Attribute("Time");
        }        
        public int index { get; set; }
        public string time { get; set; }

    }
}
