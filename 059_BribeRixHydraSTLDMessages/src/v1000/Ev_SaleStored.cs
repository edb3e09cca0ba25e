/*
 * Stores the position and Time attribute of a sale-stored event and ignores any child elements.
 */
using System.Xml.Linq;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class Ev_SaleStored : IEv_SaleStored, ISaleEvent
    {
        public Ev_SaleStored(int eventIndex, XElement eventXml)
        {
            this.index = eventIndex;
            this.time = (string)eventXml.Attribute("Time");
        }

        public int index { get; set; }
        public string time { get; set; }
    }
}
