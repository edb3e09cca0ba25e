/*
 * Derives the non-taxable sales amount from never-tax totals plus six adjustments built by the
 * never-tax and gift classes.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier {
    public class NonTaxableSales {
        public decimal Amount {
            get;
        }

        public NonTaxableSales (CashFeeDepositGroupTotals cashFeeDepositGroupTotals,
            NeverTaxRefund netamountCashRefundNeverTax, NeverTaxDiscount netSalesAmountDiscountNeverTax,
            NeverTaxManager netSalesAmountManagerNeverTax, NeverTaxCrew netSalesAmountCrewNeverTax,
            GiftCertificatesSold giftCertificatesSold, GiftCardsSold giftCardsSold) {
            // Amount = net - refund - fee - deposit + discount + manager + crew - gift
            // certificates - gift cards; for example, 100 - 5 - 2 - 3 + 4 + 1 + 1 - 10 - 20 = 66.
            Amount = cashFeeDepositGroupTotals.NetAmount - netamountCashRefundNeverTax.Amount -
                cashFeeDepositGroupTotals.FeeAmount - cashFeeDepositGroupTotals.DepositAmount +
                netSalesAmountDiscountNeverTax.Amount + netSalesAmountManagerNeverTax.Amount +
                netSalesAmountCrewNeverTax.Amount - giftCertificatesSold.Amount - giftCardsSold.Amount;
        }
    }
}
