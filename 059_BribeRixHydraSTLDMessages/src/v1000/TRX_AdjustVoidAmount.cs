/*
 * Serves as a plain NServiceBus message for a void-amount adjustment, carrying current and new
 * amounts plus register identifiers, time, tld and node references.
 */
namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class TRX_AdjustVoidAmount : ITRX_AdjustVoidAmount, IEvent, NServiceBus.IMessage
    {
        public string pos { get; set; }
        public string pod { get; set; }
        public double newVoidAmount { get; set;}
        public double currentVoidAmount { get; set; }
        public string time { get; set; }
        public string regId { get; set; }
        public ITLD tld { get; set; }
        public INode node { get; set; }
    }
}
