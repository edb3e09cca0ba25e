/*
 * Adds up the cars attribute of every element, with 0 supplied as the default for each read; an
 * empty sequence sums to 0.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Common;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Cashier.Reduce
{
    public class CarsReduce : Reducer<int>
    {
        public CarsReduce(IMapper mapper) : base(mapper)
        {
        }

        protected override int Reduce(IEnumerable<XElement> elements)
        {
            // Integer Sum runs checked, so a total past int.MaxValue throws OverflowException
            // instead of wrapping.
            return elements.Sum(c => c.GetAttribute("cars", 0));
        }
    }
}
