/*
 * Groups a quantity with its net, fee and deposit amounts into an immutable value. Being a struct,
 * it is copied on assignment. Its default value, default(CashFeeDepositGroupTotals), has every
 * member at zero rather than being null.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Reduce;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
    public struct CashFeeDepositGroupTotals
    {
        public CashFeeDepositGroupTotals(int quantity, decimal netAmount, decimal feeAmount,
            decimal depositAmount)
        {
            Quantity = quantity;
            NetAmount = netAmount;
            FeeAmount = feeAmount;
            DepositAmount = depositAmount;
        }

        public int Quantity { get; }
        public decimal NetAmount { get; }
        public decimal FeeAmount { get; }
        public decimal DepositAmount { get; }
    }
}
