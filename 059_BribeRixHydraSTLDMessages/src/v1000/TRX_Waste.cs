/*
 * Waste message holding pod, an IOrder, time, regId, tld and node, each set by the caller.
 */
using NServiceBus;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class TRX_Waste : ITRX_Waste
    {
        public string pod { get; set; }
        public IOrder order { get; set; }
        public string time { get; set; }
        public string regId { get; set; }
        public ITLD tld { get; set; }
        public INode node { get; set; }
    }
}
