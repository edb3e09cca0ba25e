/*
 * Reads the tab number, room number and tab timestamp from attributes of the
 * TRX_POSSaleAddAdjustment child, not from child elements as most events do.
 */
using System.Xml.Linq;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class TRX_POSSaleAddAdjustment : ITRX_POSSaleAddAdjustment, ISaleEvent
    {
        public TRX_POSSaleAddAdjustment(int eventIndex, XElement eventXml)
        {
            // When the child is missing, all three values stay null; when it exists but lacks an
            // attribute, only that value is null. The timestamp is kept as text.
            this.tabNumber = eventXml.Element("TRX_POSSaleAddAdjustment") != null ? (string)eventXml.Element("TRX_POSSaleAddAdjustment").Attribute("tabNumber") : null;
            this.roomNumber = eventXml.Element("TRX_POSSaleAddAdjustment") != null ? (string)eventXml.Element("TRX_POSSaleAddAdjustment").Attribute("roomNumber") : null;
            this.tabTimestamp = eventXml.Element("TRX_POSSaleAddAdjustment") != null ? (string)eventXml.Element("TRX_POSSaleAddAdjustment").Attribute("tabTimestamp") : null;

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
