/*
 * Settable record adding pod, working mode and cod strings to the shared time, regId, tld and node
 * fields; nothing is parsed or validated here.
 */
namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class Ev_SetCOD : IEv_SetCOD
    {
        public string pod { get; set; }
        public string workingMode { get; set; }
        public string cod { get; set; }
        public string time { get; set; }
        public string regId { get; set; }
        public ITLD tld { get; set; }
        public INode node { get; set; }
    }
}
