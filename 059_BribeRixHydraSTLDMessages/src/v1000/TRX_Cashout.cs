/*
 * Cashout message holding pod, an IOrder, time, regId, tld and node; callers set each property
 * after construction.
 */
using NServiceBus;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class TRX_Cashout : ITRX_Cashout
    {
        public string pod { get; set; }
        public IOrder order { get; set; }
        public string time { get; set; }
        public string regId { get; set; }
        public ITLD tld { get; set; }
        public INode node { get; set; }
    }
}
