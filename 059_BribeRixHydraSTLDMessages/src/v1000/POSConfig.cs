/*
 * Reads three integer settings from direct child elements of the given element. Each is 0 when its
 * child is missing; a child that is present with non-integer text throws FormatException, so one
 * bad value aborts the whole object.
 */
using System.Xml.Linq;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class POSConfig : IPOSConfig
    {
        public POSConfig(XElement posConfig)
        {
            overringBehaviour = posConfig.Element("OverringBehaviour") != null ? (int)posConfig.Element("OverringBehaviour") : 0;
            refundBehaviour = posConfig.Element("RefundBehaviour") != null ? (int)posConfig.Element("RefundBehaviour") : 0;
            countTCsFullDiscEM = posConfig.Element("CountTCsFullDiscEM") != null ? (int)posConfig.Element("CountTCsFullDiscEM") : 0;
        }
        public int overringBehaviour { get; set; }
        public int refundBehaviour { get; set; }
        public int countTCsFullDiscEM { get; set; }
    }
}
