/*
 * Adds three prepared parts field by field into one Quantity and one Amount: no-tax net sales,
 * tax-exempt net sales and tax-exempt discount.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier {
    public class NoTaxSales {
        public int Quantity {
            get;
        }

        public decimal Amount {
            get;
        }

        public NoTaxSales (NoTaxNetSales netSalesAmountNoTax, TaxExemptNetSales netSalesAmountTaxExempt,
            TaxExemptDiscount taxExemptDiscount) {
            Quantity = netSalesAmountNoTax.Quantity + netSalesAmountTaxExempt.Quantity + taxExemptDiscount.Quantity;
            // The discount Amount is added as given, so its sign is whatever TaxExemptDiscount
            // holds.
            Amount = netSalesAmountNoTax.Amount + netSalesAmountTaxExempt.Amount + taxExemptDiscount.Amount;
        }
    }
}
