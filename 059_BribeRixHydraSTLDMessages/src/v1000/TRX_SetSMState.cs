/*
 * Captures a POS state change with crew details, login and logout times kept as raw strings, and
 * an initial float as a double; numbers start at 0 and strings at null until assigned.
 */
namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class TRX_SetSMState : ITRX_SetSMState
    {
        public string podId { get; set; }
        public string posState { get; set; }
        public int crewId { get; set; }
        public string crewName { get; set; }
        public int crewSecurityLevel { get; set; }
        public string loginTime { get; set; }
        public string logoutTime { get; set; }
        public double initialFloat { get; set; }
        public string time { get; set; }
        public string regId { get; set; }
        public ITLD tld { get; set; }
        public INode node { get; set; }
    }
}
