/*
 * Carries only the common time, regId, tld and node fields; all of them start null.
 */
namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class Ev_TLOGErased : IEv_TLOGErased
    {
        public string time { get; set; }
        public string regId { get; set; }
        public ITLD tld { get; set; }
        public INode node { get; set; }
    }
}
