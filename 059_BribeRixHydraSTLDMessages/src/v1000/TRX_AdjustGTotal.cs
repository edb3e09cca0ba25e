/*
 * Serves as a plain NServiceBus message carrying a grand-total adjustment, with current and new
 * totals, point-of-sale identifiers, time and related tld and node objects.
 */
namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class TRX_AdjustGTotal : ITRX_AdjustGTotal, IEvent, NServiceBus.IMessage
    {
        public string pos { get; set; }
        public string pod { get; set; }
        public double newGTotal { get; set; }
        public double currentGTotal { get; set; }
        public string time { get; set; }
        public string regId { get; set; }
        public ITLD tld { get; set; }
        public INode node { get; set; }
    }
}
