/*
 * Refund message carrying pod, an IOrder, time, regId, tld and node; no constructor, so all start
 * null.
 */
using NServiceBus;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class TRX_Refund : ITRX_Refund
    {
        public string pod { get; set; }
        public IOrder order { get; set; }
        public string time { get; set; }
        public string regId { get; set; }
        public ITLD tld { get; set; }
        public INode node { get; set; }
    }
}
