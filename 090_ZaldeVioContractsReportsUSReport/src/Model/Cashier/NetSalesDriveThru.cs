namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
    /// <summary>
    /// Drive-thru net sales, worked out as TakeOutNetSalesTotals works out take-out: discarded and
    /// overrung checks leave the count, card and certificate sales leave the amount and their
    /// refunds come back.
    /// </summary>
    public class NetSalesDriveThru
    {
        public int Quantity { get; }

        public decimal Amount { get; }

        public NetSalesDriveThru(DriveThruDiscard discard, DriveThruCash cash, Item overringTakeout,
            IProductCardAmount productCard, IProductCardAmount productCardRefund,
            IProductCertificateAmount productCertificate, IProductCertificateAmount productCertificateRefund)
        {
            Quantity = cash.Quantity - discard.Quantity - overringTakeout.Quantity;
            Amount = cash.Amount - productCard.Amount - productCertificate.Amount + productCertificateRefund.Amount + productCardRefund.Amount;
        }
    }
}
