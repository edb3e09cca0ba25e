/*
 * Stores the working mode as a plain string beside the common event fields, with nothing parsed or
 * checked.
 */
namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class TRX_SetWorkingMode : ITRX_SetWorkingMode
    {
        public string workingMode { get; set; }
        public string time { get; set; }
        public string regId { get; set; }
        public ITLD tld { get; set; }
        public INode node { get; set; }
    }
}
