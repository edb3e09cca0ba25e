/*
 * Totals tender entries of both foreign-currency tender types into one quantity and amount.
 * ForeignCurrencyReduce does the folding, and the constructor copies its result into the two
 * read-only properties.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
    public class ForeignCurrency
    {
        public int Quantity { get; }

        public decimal Amount { get; }

        public ForeignCurrency(ITenderMap mapper)
        {
            var foreignCurrency = mapper
                .WhereIdIn(TenderType.FOREIGN_CURRENCY, TenderType.FOREIGN_CURRENCY2)
                .Reduce<ForeignCurrencyReduce>()
                .Value;
            Quantity = foreignCurrency.Quantity;
            Amount = foreignCurrency.Amount;
        }
    }
}
