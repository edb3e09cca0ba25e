using System.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
    /// <summary>
    /// Cash (US dollars) tender totals, taken through the shared Tender base, with the change
    /// rounding that ExpectedCash takes off.
    /// </summary>
    public class CashUS : Tender
    {
        public decimal ChangeRounding { get; }

        public CashUS(ITenderMap mapper, InitialFloat initialFloat) : base(mapper, TenderType.CASH_US)
        {
            // The drawer amount of the cash tender holds the opening float, which the report shows apart.
            Amount -= initialFloat.Amount;
            ChangeRounding = mapper.WhereIdIn(TenderType.CASH_US).Reduce(elements => elements.Sum(c => c.GetAttribute("changeRounding", 0m)));
        }
    }
}
