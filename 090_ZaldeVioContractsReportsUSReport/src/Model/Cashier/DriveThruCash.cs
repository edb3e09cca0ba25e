using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
    /// <summary>
    /// Drive-thru transaction count and net amount under cash totals; from the register list only
    /// the DT registers count.
    /// </summary>
    public class DriveThruCash
    {
        public int Quantity { get; }

        public decimal Amount { get; }

        public DriveThruCash(ICashPosMap mapper) : this((ICashTotalsSource)mapper.WherePodshortEquals(PodShortType.DT))
        {
        }

        public DriveThruCash(ICashTotalsSource mapper)
        {
            var value = mapper.CashTotals().Cash().Reduce<DriveThruNetAmountReduce>().Value;
            Quantity = value.Quantity;
            Amount = value.Amount;
        }
    }
}
