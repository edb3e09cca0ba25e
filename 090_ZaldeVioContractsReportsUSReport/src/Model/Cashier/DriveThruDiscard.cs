using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Filters;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
    /// <summary>
    /// Drive-thru checks discarded as TakeOutDiscard counts them (manager and crew operations with a
    /// net amount of exactly zero); from the register list only the DT registers count.
    /// </summary>
    public class DriveThruDiscard
    {
        public int Quantity { get; private set; }

        public DriveThruDiscard(ICashPosMap mapper) : this((ICashStatisticsSource)mapper.WherePodshortEquals(PodShortType.DT))
        {
        }

        public DriveThruDiscard(ICashStatisticsSource mapper)
        {
            Quantity = mapper.CashStatistics().SaleType().OperationKind().WhereIdIn(OperationKind.MANAGER, OperationKind.CREW).CashTotals().Cash().WhereNetAmountEqualsZero().Reduce<EatInTc>().Value;
        }
    }
}
