using System.Xml.Linq;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    /// <summary>
    /// This event is intended to be used to trigger a cancellation of 
    /// grill events. Even if normally a cancellation is made between
    /// transaction, this event is to be use in some critical process
    /// violating this rule.
    /// </summary>
    public class Ev_SaleGrillCancel : IEv_SaleGrillCancel, ISaleEvent
    {
        /// <summary>
        /// Carries no payload; the cancellation is signalled by the event type alone, with only
        /// position and raw Time kept.
        /// </summary>
        public Ev_SaleGrillCancel(int eventIndex, XElement eventXml)
        {
            this.index = eventIndex;
            this.time = (string)eventXml.Attribute("Time");
        }

        public int index { get; set; }
        public string time { get; set; }
    }
}
