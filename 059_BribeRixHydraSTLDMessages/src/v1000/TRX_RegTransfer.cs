/*
 * Settable record of a register transfer: operation and transfer types plus tender id and name as
 * strings, and face value and amount as doubles starting at 0.
 */
namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class TRX_RegTransfer : ITRX_RegTransfer
    {
        public string operType { get; set; }
        public string transferType { get; set; }
        public string tenderId { get; set; }
        public string tenderName { get; set; }
        public double faceValue { get; set; }
        public double amount { get; set; }
        public string time { get; set; }
        public string regId { get; set; }
        public ITLD tld { get; set; }
        public INode node { get; set; }
    }
}
