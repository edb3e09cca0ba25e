/*
 * Computes a waste quantity and amount once, in the constructor, from the given cash statistics
 * source, and exposes them as read-only properties.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
    public class Waste
    {
        public Waste(ICashStatisticsSource mapper)
        {
            // The chain keeps only operation kinds whose id is in
            // OperationKind.WasteAndPrintingWaste. It then reduces the remaining cash totals with
            // WasteReduce and reads Value.
            var pair = mapper
                .CashStatistics()
                .SaleType()
                .OperationKind()
                .WhereIdIn(OperationKind.WasteAndPrintingWaste)
                .CashTotals()
                .Cash()
                .Reduce<WasteReduce>()
                .Value;

            Quantity = pair.Quantity;
            Amount = pair.Amount;
        }

        public int Quantity { get; }
        public decimal Amount { get; }
    }
}
