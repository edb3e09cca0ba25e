/*
 * Holds an event's type, time and register id as strings, plus its ITLD header and INode; no
 * constructor fills them, so all start null.
 */
namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class Ev_CancelSpecialTrx : IEv_CancelSpecialTrx
    {
        public string type { get; set; }
        public string time { get; set; }
        public string regId { get; set; }
        public ITLD tld { get; set; }
        public INode node { get; set; }
    }
}
