/*
 * Records a sale event that has no payload, keeping only the caller's position and the element's
 * Time attribute, which stays null when absent.
 */
using System.Xml.Linq;
using System.Xml.XPath;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class Ev_BackFromTotal : IEv_BackFromTotal, ISaleEvent
    {
        public Ev_BackFromTotal(int eventIndex, XElement eventXml)
        {
            this.index = eventIndex;
            this.time = (string)eventXml.Attribute("Time");
        }

        public int index { get; set; }
        public string time { get; set; }
    }
}
