/*
 * Expresses drive-thru net sales as a percentage of a cash base adjusted for gift card and
 * certificate sales and refunds.
 */
using System;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier {
    public class PercentDriveThru {
        public decimal Amount {
            get;
            protected set;
        }

        public PercentDriveThru (TotalCash totalCash, NetSalesDriveThru netSalesDriveThru,
            IProductCardAmount productCard, IProductCardAmount productCardRefund,
            IProductCertificateAmount productCertificate, IProductCertificateAmount productCertificateRefund) {
            // Base = cash net - certificates + card refunds - cards + certificate refunds; for
            // example, 1000 - 50 + 10 - 100 + 5 = 865, and drive-thru 173 gives 20.00.
            var totalAmount = totalCash.NetAmount - productCertificate.Amount + productCardRefund.Amount - productCard.Amount
                + productCertificateRefund.Amount;

            Amount = 0;
            // A base of zero or less yields 0 instead of dividing.
            if (totalAmount > 0) {
                Amount = Math.Round (netSalesDriveThru.Amount / totalAmount * 100, 2);
            }
        }
    }
}
