/*
 * Sums the tax and amount attributes of all elements into one DepositValue, starting from
 * default(DepositValue), so no elements gives that default. For example, tax 1.2 and 0.8 with
 * amounts 10 and 5 give tax 2.0 and amount 15.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Common;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce
{
    public class DepositReduce : Reducer<DepositValue>
    {
        public DepositReduce(IMapper mapper) : base(mapper)
        {
        }

        protected override DepositValue Reduce(IEnumerable<XElement> elements)
        {
            return elements.Aggregate(default(DepositValue),
                (accumulated, current) => new DepositValue(accumulated.Tax + current.GetAttribute("tax", 0m),
                    accumulated.Amount + current.GetAttribute("amount", 0m)));
        }
    }
}
