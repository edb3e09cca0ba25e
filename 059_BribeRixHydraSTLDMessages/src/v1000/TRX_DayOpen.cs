/*
 * Same shape as the day-close record: a business date string plus time, regId, tld and node, all
 * unset until assigned.
 */
namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class TRX_DayOpen : ITRX_DayOpen
    {
        public string businessDate { get; set; }
        public string time { get; set; }
        public string regId { get; set; }
        public ITLD tld { get; set; }
        public INode node { get; set; }
    }
}
