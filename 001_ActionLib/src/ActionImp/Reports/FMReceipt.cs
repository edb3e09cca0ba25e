using TalvaBex;

namespace ActionLib.ActionImp.Reports
{
    /// <summary>
    /// One receipt of the fiscal memory receipt report as FMReceiptData shows it. The driver's
    /// record (FMReceiptReport.FMReceipt) gives date, Z number, receipt number and total in
    /// kuruş; it has no type, time or VAT, so those stay empty.
    /// </summary>
    public class FMReceipt
    {
        public char Type;
        public int ZNo;
        public int ReceiptNo;
        public string Date;
        public string Time;
        public double VAT;
        public double Amount;

        public static explicit operator FMReceipt(TalvaBex.FMReceiptReport.FMReceipt record)
        {
            return new FMReceipt
            {
                Type = '\0',
                ZNo = record.zNo,
                ReceiptNo = record.receiptNo,
                Date = record.date,
                Time = "",
                VAT = 0,
                Amount = record.total / 100.0
            };
        }
    }
}
