/*
 * Records a crew logout with an integer crew id, a crew name and an autoLogout flag alongside the
 * common event fields.
 */
namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class TRX_OperLogout : ITRX_OperLogout
    {
        public int crewId { get; set; }
        public string crewName { get; set; }
        public bool autoLogout { get; set; }
        public string time { get; set; }
        public string regId { get; set; }
        public ITLD tld { get; set; }
        public INode node { get; set; }
    }
}
