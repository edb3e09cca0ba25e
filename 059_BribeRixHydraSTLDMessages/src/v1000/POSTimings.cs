/*
 * Reads POS timing attributes from one element. The item count becomes an integer, 0 when absent,
 * and the three timing values stay as raw strings, or null.
 */
using System.Xml.Linq;
namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class POSTimings : IPOSTimings
    {
        public POSTimings(XElement posTimingsXml)
        {
            itemsCount = posTimingsXml.Attribute("itemsCount")!=null ? (int)posTimingsXml.Attribute("itemsCount"):0;
            // Timing values are not parsed, so callers must interpret the string format
            // themselves.
            untilPay = (string)posTimingsXml.Attribute("untilPay");
            untilTotal = (string)posTimingsXml.Attribute("untilTotal");
            untilStore = (string)posTimingsXml.Attribute("untilStore");
        }

        public int itemsCount { get; set; }
        public string untilPay { get; set; }
        public string untilTotal { get; set; }
        public string untilStore { get; set; }
    }
}
