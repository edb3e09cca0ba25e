/*
 * Holds a business date as raw text plus the common event fields; there is no constructor, so all
 * start null.
 */
namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class TRX_DayClose : ITRX_DayClose
    {
        public string businessDate { get; set; }
        public string time { get; set; }
        public string regId { get; set; }
        public ITLD tld { get; set; }
        public INode node { get; set; }
    }
}
