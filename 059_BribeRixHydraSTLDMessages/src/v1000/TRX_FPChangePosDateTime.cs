/*
 * Serves as a plain NServiceBus message carrying a requested POS date-time change as text, with
 * time, regId, tld and node.
 */
namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class TRX_FPChangePosDateTime : ITRX_FPChangePosDateTime, IEvent, NServiceBus.IMessage
    {
        public string newDateTime { get; set; }
        public string time { get; set; }
        public string regId { get; set; }
        public ITLD tld { get; set; }
        public INode node { get; set; }
    }
}
