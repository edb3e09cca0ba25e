/*
 * Reads the cashier's name from the operator session map by reducing it with NameReduce. The name
 * is set once, in the constructor, and is read-only afterwards.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash.Filters;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Reduce;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
    public class CashierInfo
    {
        public string Name { get;}
        public CashierInfo(IOperatorSessionMap mapper)
        {
            Name = mapper.Reduce<NameReduce>().Value;
        }
    }
}
