/*
 * Overring message with pod, an IOrder and the time, regId, tld and node fields, all assigned by
 * callers.
 */
using NServiceBus;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class TRX_Overring : ITRX_Overring
    {
        public string pod { get; set; }
        public IOrder order { get; set; }
        public string time { get; set; }
        public string regId { get; set; }
        public ITLD tld { get; set; }
        public INode node { get; set; }
    }
}
