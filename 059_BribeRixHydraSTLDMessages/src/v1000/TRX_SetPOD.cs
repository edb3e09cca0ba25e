/*
 * Holds the pod id as a string with the common time, regId, tld and node fields.
 */
namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class TRX_SetPOD : ITRX_SetPOD
    {
        public string podId { get; set; }
        public string time { get; set; }
        public string regId { get; set; }
        public ITLD tld { get; set; }
        public INode node { get; set; }
    }
}
