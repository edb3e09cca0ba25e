/*
 * Has no fields beyond time, regId, tld and node, all null until assigned.
 */
namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class TRX_UnaDrawerOpening : ITRX_UnaDrawerOpening
    {
        public string time { get; set; }
        public string regId { get; set; }
        public ITLD tld { get; set; }
        public INode node { get; set; }
    }
}
