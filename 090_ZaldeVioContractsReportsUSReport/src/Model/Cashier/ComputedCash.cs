namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
    /// <summary>
    /// Cash the sales should have brought into the drawer: the readings difference less overrings,
    /// cash refunds and the tenders that are not cash, plus cash transferred in and less cash
    /// transferred out. ExpectedCash adds the float and takes off the skims.
    /// </summary>
    public class ComputedCash
    {
        public decimal Total { get; }

        public ComputedCash(IReadings readings, Overrings overrings, CashRefunds cashRefunds, GiftCardRedeem giftCardRedeem,
            CashlessSales cashlessSales, CashTransferIn cashTransferIn, CashTransferOut cashTransferOut, BillableSales billableSales,
            GiftCertificates giftCertificates, GiftBooks giftBooks, DeliverySales deliverySales)
        {
            Total = readings.Difference - overrings.Amount - cashRefunds.Amount - giftCardRedeem.Amount - cashlessSales.Amount
                    - billableSales.Amount - giftCertificates.Amount - giftBooks.Amount - deliverySales.Amount
                    + cashTransferIn.Amount - cashTransferOut.Amount;
        }
    }
}
