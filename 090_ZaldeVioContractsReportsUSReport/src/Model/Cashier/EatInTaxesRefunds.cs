/*
 * Collects the tax lines of eat-in refund operations from cash statistics and exposes them through
 * ITaxesRefunds, computing the sequence once in the constructor.
 */
using System.Collections.Generic;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
    public class EatInTaxesRefunds : ITaxesRefunds
    {
        public IEnumerable<Tax> Taxes { get; }

        public EatInTaxesRefunds(ICashStatisticsSource mapper)
        {
                 Taxes =
                    mapper
                        .CashStatistics()
                        .SaleType()
                        .WhereNameEquals(SaleType.EAT_IN)
                        .OperationKind()
                        .WhereIdIn(OperationKind.REFUND)
                        .WhereSubTypeIdIn(new[] { default(OperationKindSubType) })
                        .CashTotals()
                        .Cash()
                        .Tax()
                        .Reduce<TaxReduce>()
                        .Value;
        }
    }
}
