/*
 * Holds a single key string plus the common event fields, all null until a caller sets them.
 */
namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class TRX_SvdItem : ITRX_SvdItem
    {
        public string key { get; set; }
        public string time { get; set; }
        public string regId { get; set; }
        public ITLD tld { get; set; }
        public INode node { get; set; }
    }
}
