/*
 * Collects the tax lines of eat-in sales from cash statistics and exposes them as a Tax sequence
 * through ITaxes. Refund, cashless refund and promo operations are left out. The whole filter
 * chain runs once, inside the constructor.
 */
using System.Collections.Generic;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
    public class EatInTaxes : ITaxes
    {
        public IEnumerable<Tax> Taxes { get; }

        public EatInTaxes(ICashStatisticsSource mapper)
        {
                 Taxes =
                    mapper
                        .CashStatistics()
                        .SaleType()
                        .WhereNameEquals(SaleType.EAT_IN)
                        .OperationKind()
                        .WhereIdNotIn(
                            OperationKind.REFUND,
                            OperationKind.CASHLESS_REFUND,
                            OperationKind.PROMO)
                        .CashTotals()
                        .Cash()
                        .Tax()
                        .Reduce<TaxReduce>()
                        .Value;
        }
    }
}
