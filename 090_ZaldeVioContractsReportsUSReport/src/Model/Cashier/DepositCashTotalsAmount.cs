using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Common;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
    /// <summary>
    /// Deposit tax and amount under cash totals, with no filter by sale type or operation.
    /// </summary>
    public class DepositCashTotalsAmount
    {
        public DepositValue Value { get; private set; }

        public DepositCashTotalsAmount(ICashTotalsSource mapper)
        {
            Value = mapper
                .CashTotals()
                .Deposit()
                .Reduce<DepositReduce>()
                .Value;
        }
    }
}
