/*
 * Holds the cashless gift card records produced by reducing the given mapper with
 * CashlessGifCardReduce, keeping them all in Values rather than only the first.
 */
using System.Collections.Generic;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Config;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Receipt.Reduce;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Receipt.Balance
{
    public class CashlessGifCard
    {
        public CashlessGifCard(ICustomDataMap mapper)
        {
            Values = mapper.Reduce<CashlessGifCardReduce>().Value;
        }

        public IEnumerable<CashlessItem> Values { get; set; }
    }
}
