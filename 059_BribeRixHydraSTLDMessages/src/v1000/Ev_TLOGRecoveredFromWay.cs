/*
 * Adds the recovered TLOG file name, as a plain string, to the common event fields; all properties
 * start null.
 */
namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class Ev_TLOGRecoveredFromWay : IEv_TLOGRecoveredFromWay
    {
        public string recoveredTLOGFile { get; set; }
        public string time { get; set; }
        public string regId { get; set; }
        public ITLD tld { get; set; }
        public INode node { get; set; }
    }
}
