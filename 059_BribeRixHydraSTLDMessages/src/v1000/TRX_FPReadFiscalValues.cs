/*
 * Serves as a plain NServiceBus message reporting fiscal printer readings. Printer id, coupon and
 * reduction numbers are 64-bit integers, and the grand total is a double.
 */
namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class TRX_FPReadFiscalValues : ITRX_FPReadFiscalValues, IEvent, NServiceBus.IMessage
    {
        public string pos { get; set; }
        public long fiscalPrinterId { get; set; }
        public long couponNumber { get; set; }
        public long reductionNumber { get; set; }
        public double gTotal { get; set; }
        public string time { get; set; }
        public string regId { get; set; }
        public ITLD tld { get; set; }
        public INode node { get; set; }
    }
}
