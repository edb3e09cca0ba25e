/*
 * Holds a crew login: integer crew id and security level, pod and remote pod strings, and an
 * autoLogin flag; the integers default to 0 and the flag to false until set.
 */
namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class TRX_OperLogin : ITRX_OperLogin
    {
        public int crewId { get; set; }
        public string crewName { get; set; }
        public int crewSecurityLevel { get; set; }
        public string pod { get; set; }
        public string remotePOD { get; set; }
        public bool autoLogin { get; set; }
        public string time { get; set; }
        public string regId { get; set; }
        public ITLD tld { get; set; }
        public INode node { get; set; }
    }
}
