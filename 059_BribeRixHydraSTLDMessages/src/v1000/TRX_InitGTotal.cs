/*
 * Keeps the amount as unparsed text rather than a number, next to the common time, regId, tld and
 * node fields.
 */
namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class TRX_InitGTotal : ITRX_InitGTotal
    {
        public string amount { get; set; }
        public string time { get; set; }
        public string regId { get; set; }
        public ITLD tld { get; set; }
        public INode node { get; set; }
    }
}
