/*
 * Reads the same tab number, room number and tab timestamp attributes as the adjustment event, but
 * from a TRX_POSSaleAddWave child.
 */
using System.Xml.Linq;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class TRX_POSSaleAddWave: ITRX_POSSaleAddWave, ISaleEvent
    {
        public TRX_POSSaleAddWave(int eventIndex, XElement eventXml)
        {
            // Each value is null when either the child or its attribute is absent; the child is
            // looked up again for every attribute.
            this.tabNumber = eventXml.Element("TRX_POSSaleAddWave") != null ? (string)eventXml.Element("TRX_POSSaleAddWave").Attribute("tabNumber"): null;
            this.roomNumber = eventXml.Element("TRX_POSSaleAddWave") != null ? (string)eventXml.Element("TRX_POSSaleAddWave").Attribute("roomNumber"): null;
            this.tabTimestamp = eventXml.Element("TRX_POSSaleAddWave") != null ? (string)eventXml.Element("TRX_POSSaleAddWave").Attribute("tabTimestamp"): null;
            
            this.index = eventIndex;
            this.time = (string)eventXml.Attribute("Time");
        }

        public string tabNumber { get; set; }
        public string roomNumber { get; set; }
        public string tabTimestamp { get; set; }

        public int index { get; set; }
        public string time { get; set; }
    }
}
