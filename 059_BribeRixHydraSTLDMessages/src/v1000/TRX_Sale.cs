/*
 * Sale message: like the other order messages it has pod and an IOrder, plus a status string and
 * time, regId, tld, node.
 */
using NServiceBus;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class TRX_Sale : ITRX_Sale
    {
        public string status { get; set; }
        public string pod { get; set; }
        public IOrder order { get; set; }
        public string time { get; set; }
        public string regId { get; set; }
        public ITLD tld { get; set; }
        public INode node { get; set; }
    }
}
