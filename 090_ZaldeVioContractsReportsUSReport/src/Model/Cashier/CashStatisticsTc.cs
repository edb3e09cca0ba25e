/*
 * Counts transactions over the mapped elements: each element adds its tc minus its duplicatedTC,
 * and a missing attribute counts as 0.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier
{
    public class CashStatisticsTc : Reducer<int>
    {
        public CashStatisticsTc(IMapper mapper) : base(mapper)
        {
        }

        protected override int Reduce(IEnumerable<XElement> elements)
        {
            // For tc=5, duplicatedTC=1 and tc=3, this gives 4 + 3 = 7. With no elements, Sum
            // returns 0.
            return elements.Sum(c => c.GetAttribute("tc", 0)- c.GetAttribute("duplicatedTC",0));
        }
    }
}
