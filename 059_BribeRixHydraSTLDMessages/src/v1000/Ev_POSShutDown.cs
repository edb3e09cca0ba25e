/*
 * Same settable shape as the other event records, with a type string; there is no constructor, so
 * every property starts null.
 */
namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class Ev_POSShutDown : IEv_POSShutDown
    {
        public string type { get; set; }
        public string time { get; set; }
        public string regId { get; set; }
        public ITLD tld { get; set; }
        public INode node { get; set; }
    }
}
