/*
 * Combines no-tax operation totals with refunds. Quantity drops by the refund count, and Amount is
 * net minus refund net, fee and deposit.
 */
namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier {
    public class NoTaxNetSales {
        public int Quantity {
            get;
        }

        public decimal Amount {
            get;
        }

        /// <summary>
        /// refundQuantity defaults to 0, so leaving it out keeps the totals' count while the refund
        /// amount still applies; for example, net 100, refund 10, fee 2 and deposit 3 give 85.
        /// </summary>
        public NoTaxNetSales (CashFeeDepositGroupTotals noTaxableOperationKindsTotals, decimal refundNetAmount,
            int refundQuantity = 0) {
            Quantity = noTaxableOperationKindsTotals.Quantity - refundQuantity;
            Amount = noTaxableOperationKindsTotals.NetAmount - refundNetAmount - noTaxableOperationKindsTotals.FeeAmount -
                noTaxableOperationKindsTotals.DepositAmount;
        }
    }
}
