/*
 * Takes the base Tender figures for CASHLESS_SALE, then adds the given refund amount to Amount.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Reduce;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
    public class CashlessSales : Tender
    {
        public CashlessSales(ITenderMap mapper, decimal cashlessRefundsAmount)
            : base(mapper, TenderType.CASHLESS_SALE)
        {
            // The base constructor runs first, so Amount already holds the tender total. For
            // example, a total of 50 and an argument of 5 give 55.
            Amount += cashlessRefundsAmount;
        }
    }
}
